// Builds the game's scenes in code, as Unity would load them: the splash screen, the level scene
// with its players and level prefabs, and the end screen. Art is blank placeholder sprites named
// after what they show, sound is blank clips named after what they play.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static bool ended;

	/// <summary>Empties the engine, registers the scenes and loads the named one.</summary>
	public static void Start(string scene)
	{
		Engine.Reset();
		ended = false;
		Engine.Register("SplashScreen", BuildSplashScreen);
		Engine.Register("defaultLevel", BuildDefaultLevel);
		Engine.Register("EndScreen", BuildEndScreen);
		Engine.Load(scene);
	}

	private static void BuildSplashScreen()
	{
		BuildFade();
		Make("splash", 0, 0, null, "title").AddComponent<SplashScreen>();
	}

	private static void BuildDefaultLevel()
	{
		Make("settings", 0, 0).AddComponent<GameSettings>();
		GameData data = Make("data", 0, 0).AddComponent<GameData>();
		data.scoreText = Make("scoreText", 0, 0);
		data.scoreText.AddComponent<Text>();
		data.scoreText.AddComponent<TextScript>();
		data.scoreText.SetActive(false);
		BuildFade();
		GameObject audio = Make("audio", 0, 0);
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioSource>();
		foreach (string clip in new[] { "yeah", "bounce", "kill_p1", "kill_p2", "laser_hit" }) {
			audioManager.sounds.Add(new AudioClip { name = clip });
		}
		foreach (string clip in new[] { "music1", "music2", "music3" }) {
			audioManager.musics.Add(new AudioClip { name = clip });
		}
		HamsterFactoryScript factory = Make("hamsterFactory", 0, 0).AddComponent<HamsterFactoryScript>();
		factory.habits.Add(new Sprite { name = "costume_pirate" });
		factory.habits.Add(new Sprite { name = "costume_cowboy" });
		BuildPlayer("player1", 9);
		BuildPlayer("player2", 10);
		LevelManager levels = Make("levelManager", 0, 0).AddComponent<LevelManager>();
		levels.ordered.Add(CoinsLevel());
		levels.easy.Add(ButtonLevel());
		levels.medium.Add(LaserLevel());
		levels.last = LastLevel();
		levels.nbEasyToPlay = levels.nbMediumToPlay = levels.nbHardToPlay = 1;
	}

	private static void BuildEndScreen()
	{
		GameData data = GameData.instance;
		Console.WriteLine("EndScreen: score {0}-{1}, deaths {2}-{3}", data.scoreJ1, data.scoreJ2, data.nbDeathJ1, data.nbDeathJ2);
		ended = true;
	}

	private static void BuildFade()
	{
		GameObject fade = Make("fade", 0, 0, null, "black");
		fade.GetComponent<SpriteRenderer>().color = Color.black;
		fade.AddComponent<FadeManager>();
	}

	private static void BuildPlayer(string name, int layer)
	{
		GameObject player = Box(Make(name, 0, 0), false);
		player.layer = layer;
		player.tag = "Player";
		player.AddComponent<CharacterController2D>();
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.speed = 4;
		controller.animKill = Prefab("kill");
		controller.animElectrocute = Prefab("electrocute");
		controller.animFall = Prefab("fall");
		controller.animFall.AddComponent<TrappeAnimationScript>();
		Make("sprite", 0, 0, player, "hamster").AddComponent<Animator>();
		Make("habit", 0, 0, player, "habit");
		foreach (string cursor in new[] { "curseur01", "curseur02" }) {
			Make(cursor, 0, -0.6f, player, cursor).tag = "Curseur";
		}
		foreach (string icon in new[] { "champ_force", "embrouille", "stop", "speed_down", "speed_up" }) {
			Make(icon, 0, 0.8f, player, icon).tag = "Powerup";
		}
	}

	/// <summary>Two coins, one each side, and a mission to take both.</summary>
	private static GameObject CoinsLevel()
	{
		GameObject level = Level("coinsLevel");
		foreach (float x in new[] { -6f, 6f }) {
			Box(Make("coin", x, 0, level, "coin"), true).AddComponent<CoinsScript>();
		}
		Mission<ObjectifAllCoinsCollectedScript>(level, "mission");
		return level;
	}

	/// <summary>A button behind a barrier, and in front of it a trampoline that a timed mission shows.</summary>
	private static GameObject ButtonLevel()
	{
		GameObject level = Level("buttonLevel");
		Box(Make("barrier", 5.5f, 0, level, "barrier"), false, 1, 9).layer = 11;
		BoutonScript button = Box(Make("button", 7.5f, 0, level, "button"), true).AddComponent<BoutonScript>();
		GameObject tremplin = Box(Make("tremplin", 3.5f, 0, level, "tremplin"), true);
		TremplinScript tremplinScript = tremplin.AddComponent<TremplinScript>();
		tremplin.SetActive(false);
		GameObject show = Mission<ObjectifChronoScript>(level, "showTremplin", 1).gameObject;
		show.AddComponent<MissionActionShowDalle>().dalle = tremplinScript;
		show.AddComponent<MissionActionActivateDalle>().dalle = tremplinScript;
		Mission<ObjectifAppuyerScript>(level, "mission").bouton = button;
		return level;
	}

	/// <summary>A laser across the players' way, switching on and off, stopped part way by a wall.</summary>
	private static GameObject LaserLevel()
	{
		GameObject level = Level("laserLevel");
		Box(Make("wall", 0, -2.5f, level, "wall"), false).layer = 8;
		GameObject laser = Make("laser", 0, 0, level);
		laser.AddComponent<LineRenderer>();
		Obstacle_Lazer lazer = laser.AddComponent<Obstacle_Lazer>();
		lazer.pointA = Make("laserA", 0, 4, laser, "emitter").transform;
		lazer.pointB = Make("laserB", 0, -4, laser, "emitter").transform;
		Lazer_pattern pattern = laser.AddComponent<Lazer_pattern>();
		pattern.activeTimes.Add(1);
		pattern.inactiveTimes.Add(2);
		Mission<ObjectifChronoScript>(level, "mission", 5);
		return level;
	}

	/// <summary>A spinning and a sliding obstacle, tiles that a timed mission switches, and a timed end.</summary>
	private static GameObject LastLevel()
	{
		GameObject level = Level("lastLevel");
		Make("rotor", 0, 3, level, "rotor").AddComponent<SelfRotation>().speed = 90;
		GameObject slider = Make("slider", 0, -3, level);
		SelfTranslation translation = slider.AddComponent<SelfTranslation>();
		translation.pointA = Make("platformA", -4, 0, slider, "platform").transform;
		translation.pointB = Make("platformB", 4, 0, slider, "platform").transform;
		translation.pointC = Make("targetA", -1, 0, slider).transform;
		translation.pointD = Make("targetB", 1, 0, slider).transform;
		DalleScript hidden = Box(Make("dalle1", -4, 2, level, "dalle"), true).AddComponent<DalleScript>();
		DalleScript switched = Box(Make("dalle2", 4, 2, level, "dalle"), true).AddComponent<DalleScript>();
		switched.isActive = true;
		GameObject change = Mission<ObjectifChronoScript>(level, "changeDalles", 1).gameObject;
		change.AddComponent<MissionActionHideDalle>().dalle = hidden;
		change.AddComponent<MissionActionDesactivateDalle>().dalle = switched;
		Mission<ObjectifChronoScript>(level, "mission", 3);
		return level;
	}

	/// <summary>A level prefab: inactive, with its spawn points.</summary>
	private static GameObject Level(string name)
	{
		GameObject level = Make(name, 0, 0);
		level.SetActive(false);
		Make("Spawn1", -2, 0, level);
		Make("Spawn2", 2, 0, level);
		return level;
	}

	/// <summary>A child of the level holding a MissionScript and its objective.</summary>
	private static T Mission<T>(GameObject level, string name, float chrono = 0) where T : ObjectifScript, new()
	{
		GameObject mission = Make(name, 0, 0, level);
		mission.AddComponent<MissionScript>();
		T objectif = mission.AddComponent<T>();
		if (objectif is ObjectifChronoScript timed) {
			timed.chrono = chrono;
		}
		return objectif;
	}

	private static GameObject Prefab(string sprite)
	{
		GameObject prefab = Make(sprite, 0, 0, null, sprite);
		prefab.SetActive(false);
		return prefab;
	}

	private static GameObject Make(string name, float x, float y, GameObject parent = null, string sprite = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y);
		if (sprite != null) {
			go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
		}
		return go;
	}

	private static GameObject Box(GameObject go, bool trigger, float width = 1, float height = 1)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = trigger;
		box.size = new Vector2(width, height);
		return go;
	}
}
