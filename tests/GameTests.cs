using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, played through the scenes that example/ builds on the stand-in engine.
/// </summary>
public class GameTests
{
	private readonly StringWriter output = new StringWriter();
	private PlayerController player1;
	private PlayerController player2;

	public GameTests()
	{
		// xUnit makes a new instance for each test, so each test searches only the sound lines
		// written during its own run.
		Console.SetOut(output);
	}

	/// <summary>Loads the level scene with the picked level played first, and plays past its fade-out.</summary>
	private void StartAt(Func<LevelManager, GameObject> pick)
	{
		Scenes.Start("defaultLevel");
		if (pick != null) {
			// The pick gets the live LevelManager so it can choose one of its easy, medium or last
			// levels, and it is inserted before any frame is played.
			LevelManager.instance.ordered.Insert(0, pick(LevelManager.instance));
		}
		player1 = Named("player1").GetComponent<PlayerController>();
		player2 = Named("player2").GetComponent<PlayerController>();
		Program.Play(40);
	}

	private static GameObject Named(string name)
	{
		// First throws when no active object has the name, so each NotNull check on Named fails
		// through that exception; an inactive object, such as a player waiting to respawn, never
		// matches.
		return Engine.objects.First(o => o.name == name && o.activeInHierarchy);
	}

	private static void AssertAt(float x, float y, Component c)
	{
		Assert.Equal(x, c.transform.position.x, 2);
		Assert.Equal(y, c.transform.position.y, 2);
	}

	[Fact]
	public void SplashScreenWaitsForAKeyThenLoadsTheLevel()
	{
		Scenes.Start("SplashScreen");
		Program.Play(200);
		Assert.Equal("SplashScreen", Engine.scene);
		// The extra argument to Play is the only input given here, and 45 frames of it lead to the
		// level scene.
		Program.Play(45, 1);
		Assert.Equal("defaultLevel", Engine.scene);
	}

	[Fact]
	public void CoinsLevelEndsWhenBothCoinsAreTaken()
	{
		StartAt(null);
		Program.Play(60, -1, 0, 0, 0);
		Assert.Equal(1, LevelManager.instance.nbCoinsCollected);
		Program.Play(60);
		Assert.Equal(LevelManager.STATE.PLAYING, LevelManager.instance.state);
		Program.Play(60, 0, 0, 1, 0);
		Program.Play(60);
		// Player2 pushing right takes the second coin; the level ends with the yeah sound, loads
		// buttonLevel and puts player1 back at its spawn.
		Assert.Contains("♪ yeah", output.ToString());
		Assert.NotNull(Named("buttonLevel(Clone)"));
		AssertAt(-2, 0, player1);
		// The next level's music is the one already playing, which goes on.
		Assert.Single(output.ToString().Split('\n'), l => l == "♪ music1");
	}

	[Fact]
	public void EachPlayerMovesByItsOwnAxesAndDiagonalsAreScaled()
	{
		StartAt(null);
		// The four numbers after the frame count are player1's x and y axes, then player2's: 30
		// frames up take player1 from (-2, 0) to (-2, 2), which is 2 units in half a second at
		// speed 4.
		Program.Play(30, 0, 1, 0, 0);
		AssertAt(-2, 2, player1);
		AssertAt(2, 0, player2);
		Program.Play(30, 0, 0, 1, 1);
		AssertAt(-2, 2, player1);
		// Diagonal input covers 1.42 on each axis in the same 30 frames that cover 2 on one axis,
		// so each component is scaled by about 0.71.
		AssertAt(3.42f, 1.42f, player2);
	}

	[Fact]
	public void PlayersBumpApartWithASound()
	{
		StartAt(null);
		Program.Play(30, 1, 0, -1, 0);
		Program.Play(20);
		Assert.Contains("♪ bounce", output.ToString());
		// The players walk into each other for 30 frames, and 20 idle frames later the bump has
		// pushed them more than 1.2 apart.
		Assert.True(player2.transform.position.x - player1.transform.position.x > 1.2f);
	}

	[Fact]
	public void TimedMissionShowsTheTrampolineWhoseJumpCrossesTheBarrier()
	{
		StartAt(l => l.easy[0]);
		GameObject tremplin = Named("buttonLevel(Clone)").transform.Find("tremplin").gameObject;
		Assert.False(tremplin.activeSelf);
		Program.Play(30);
		Assert.True(tremplin.activeSelf);
		Program.Play(9, 0, 0, 1, 0);
		Assert.True(Physics2D.GetIgnoreLayerCollision(10, 11));
		Program.Play(20);
		Assert.True(player2.transform.position.x > 6.5f);
		Assert.False(Physics2D.GetIgnoreLayerCollision(10, 11));
		Program.Play(20, 0, 0, -1, 0);
		Assert.Equal(6.5f, player2.transform.position.x, 2);
	}

	[Fact]
	public void ButtonGivesThePresserTheBonusAndEndsTheLevel()
	{
		StartAt(l => l.easy[0]);
		// Player2 moves up out of the way first, so only player1, pushing right, reaches the
		// button and scores the 100.
		Program.Play(30, 0, 0, 0, 1);
		Program.Play(90, 1, 0, 0, 0);
		Assert.Equal(100, GameData.instance.scoreJ1);
		Assert.Equal(0, GameData.instance.scoreJ2);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == "+100");
		Program.Play(40);
		Assert.NotNull(Named("coinsLevel(Clone)"));
	}

	[Fact]
	public void LaserStopsAtTheWallAndElectrocutesAPlayerWhoRespawnsBlinking()
	{
		StartAt(l => l.medium[0]);
		LineRenderer beam = UnityEngine.Object.FindObjectsOfType<LineRenderer>().Single();
		Assert.Equal(-2, beam.GetPosition(1).y, 2);
		Program.Play(30, 1, 0, 0, 0);
		Assert.False(player1.gameObject.activeSelf);
		Assert.Equal(1, GameData.instance.nbDeathJ1);
		Assert.Contains("♪ laser_hit", output.ToString());
		Assert.NotNull(Named("electrocute(Clone)"));
		Program.Play(70);
		// After 70 frames player1 is back at its spawn, and over the next 10 single frames its
		// sprite is both shown and hidden.
		Assert.True(player1.gameObject.activeSelf);
		AssertAt(-2, 0, player1);
		SpriteRenderer body = player1.GetComponentInChildren<SpriteRenderer>();
		bool[] shown = Enumerable.Range(0, 10).Select(i => { Program.Play(1); return body.enabled; }).ToArray();
		Assert.Contains(true, shown);
		Assert.Contains(false, shown);
	}

	[Fact]
	public void LaserPatternKeepsEachStateForItsOwnDuration()
	{
		StartAt(l => l.medium[0]);
		LineRenderer beam = UnityEngine.Object.FindObjectsOfType<LineRenderer>().Single();
		// Started on, the laser is off from 2 s to 3 s, then on until 5 s.
		Program.Play(110);
		Assert.False(beam.enabled);
		Program.Play(60);
		Assert.True(beam.enabled);
	}

	[Fact]
	public void PowerUpsChangeMovementUntilTheyEnd()
	{
		StartAt(null);
		foreach ((PlayerController.POWERUPTYPE power, float moved, string icon) in new[] {
			(PlayerController.POWERUPTYPE.INVERT_DIR, -2f, "embrouille"),
			(PlayerController.POWERUPTYPE.PARALYSIS, 0f, "stop"),
			(PlayerController.POWERUPTYPE.SPEED_UP, 4f, "speed_up"),
			(PlayerController.POWERUPTYPE.SPEED_DOWN, 1f, "speed_down") }) {
			player1.powerUpType = power;
			// Ten seconds of power outlast the push. Against the normal 2 units in 30 frames, the
			// expected moves show INVERT_DIR reversing, PARALYSIS stopping, SPEED_UP doubling and
			// SPEED_DOWN halving the move.
			player1.remainingPowerUpTime = 10;
			float y = player1.transform.position.y;
			Program.Play(30, 0, 1, 0, 0);
			Assert.Equal(moved, player1.transform.position.y - y, 2);
			Assert.True(player1.transform.Find(icon).gameObject.activeSelf);
		}
		player1.remainingPowerUpTime = 0.25f;
		Program.Play(20);
		Assert.Equal(PlayerController.POWERUPTYPE.NONE, player1.powerUpType);
		Assert.False(player1.transform.Find("speed_down").gameObject.activeSelf);
	}

	[Fact]
	public void LandModifiersAreCountedAndClearedByReset()
	{
		StartAt(null);
		player1.AddLandModifier(PlayerController.LANDMODIFIER.TAPIS_LEFT);
		player1.AddLandModifier(PlayerController.LANDMODIFIER.TAPIS_LEFT);
		player1.AddLandModifier(PlayerController.LANDMODIFIER.TAPIS_UP);
		Program.Play(30);
		AssertAt(-4.5f, 2.5f, player1);

		player1.AddLandModifier(PlayerController.LANDMODIFIER.GLUE);
		player1.AddLandModifier(PlayerController.LANDMODIFIER.GLUE);
		player1.RemoveLandModifier(PlayerController.LANDMODIFIER.GLUE);
		// Two GLUE adds and one remove leave one GLUE counted, so speed stays at -4 until Reset
		// restores 4 and empties the list.
		Assert.Equal(-4, player1.speed);

		player1.Reset();
		Assert.Equal(4, player1.speed);
		Assert.Empty(player1.modifierList);
		player1.AddLandModifier(PlayerController.LANDMODIFIER.ICE);
		Program.Play(10, 0, 1, 0, 0);
		float y = player1.transform.position.y;
		Program.Play(10);
		Assert.True(player1.transform.position.y > y);
		// Held long on ice, the slide tops out at the player's speed per second.
		Program.Play(60, 0, 1, 0, 0);
		y = player1.transform.position.y;
		Program.Play(60, 0, 1, 0, 0);
		Assert.Equal(4, player1.transform.position.y - y, 2);
		player1.Reset();
		Assert.False(player1.iceSkatting);
	}

	[Fact]
	public void KillAndFallEachEndInARespawn()
	{
		StartAt(null);
		player1.Kill();
		Assert.Contains("♪ kill_p1", output.ToString());
		Assert.NotNull(Named("kill(Clone)"));
		player2.transform.position = new Vector3(3, 1);
		player2.Fall(new Vector3(4, 1));
		Program.Play(20);
		Assert.False(player1.gameObject.activeSelf);
		Assert.False(player2.gameObject.activeSelf);
		Program.Play(60);
		AssertAt(-2, 0, player1);
		AssertAt(2, 0, player2);
		Assert.True(player1.gameObject.activeSelf);
		Assert.True(player2.gameObject.activeSelf);
		Program.Play(60);
		Assert.Empty(Engine.objects.Where(o => o.name == "kill(Clone)" || o.name == "fall(Clone)"));
		Assert.Equal(1, GameData.instance.nbDeathJ1);
		Assert.Equal(1, GameData.instance.nbDeathJ2);
	}

	[Fact]
	public void LastLevelEndsInTheEndScreen()
	{
		Scenes.Start("defaultLevel");
		LevelManager.instance.ordered.Clear();
		LevelManager.instance.easy.Clear();
		LevelManager.instance.medium.Clear();
		Program.Play(40);
		GameObject level = Named("lastLevel(Clone)");
		DalleScript hidden = level.transform.Find("dalle1").GetComponent<DalleScript>();
		DalleScript switched = level.transform.Find("dalle2").GetComponent<DalleScript>();
		// Player2's death hides dalle1 and switches dalle2 off within 40 frames, but the scene
		// stays until 200 more frames reach EndScreen, which reports that one death.
		Named("player2").GetComponent<PlayerController>().Kill();
		Program.Play(40);
		Assert.False(hidden.gameObject.activeSelf);
		Assert.False(switched.isActive);
		Assert.Equal("defaultLevel", Engine.scene);
		Program.Play(200);
		Assert.Equal("EndScreen", Engine.scene);
		Assert.True(Scenes.ended);
		Assert.Contains("EndScreen: score 0-0, deaths 0-1", output.ToString());
	}

	[Fact]
	public void SelfRotationClockwiseTurnsByANegativeAngle()
	{
		StartAt(l => l.last);
		Transform rotor = Named("rotor").transform;
		float angle = rotor.localEulerAngles.z;
		Program.Play(60);
		Assert.Equal(angle - 90, rotor.localEulerAngles.z, 1);
	}
}
