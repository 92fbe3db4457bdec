/*
 * Runs a sequence of levels for two players. Start hides every level template, then PickNext
 * chooses a template and StartLevel clones it, places both players on its spawn points and counts
 * its coins. Update waits for the fade to finish before switching to PLAYING. After
 * RequestLevelEnd it waits for the fade again, then EndCurrentLevel destroys the clone and starts
 * the next level. Templates come from ordered in sequence, then as random picks from easy, medium
 * and hard up to each quota, then last; when all are used, the end screen is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Update acts only on LEVEL_START_ANIM and LEVEL_END_ANIM, and RequestLevelEnd proceeds only
	/// from PLAYING.
	/// </summary>
	public enum STATE {
		LEVEL_START_ANIM,
		PLAYING,
		LEVEL_END_ANIM,
		UNDEFINED,
	}
	
	/// <summary>
	/// Number of ordered templates already handed out, which is also the index of the next one.
	/// </summary>
	private int levelIndexOrdered;
	private int nbEasyPlayed;
	private int nbMediumPlayed;
	private int nbHardPlayed;
	private GameObject currentLevel;
	/// <summary>
	/// Picked once after the difficulty pools are done, then set to null so it cannot be picked
	/// again.
	/// </summary>
	public GameObject last;
	public int nbCoinsTotal;
	public int nbCoinsCollected;
	public bool firstInit;
	
	public List<GameObject> ordered    = new List<GameObject>();
	public List<GameObject> easy       = new List<GameObject>();
	public List<GameObject> medium     = new List<GameObject>();
	public List<GameObject> hard       = new List<GameObject>();
	
	/// <summary>
	/// A pool smaller than its quota simply runs out early: with 2 easy templates and a quota of 3,
	/// two easy levels are played.
	/// </summary>
	public int nbEasyToPlay = 3;
	public int nbMediumToPlay = 3;
	public int nbHardToPlay = 3;
	
	public STATE state = STATE.UNDEFINED;
	
	
	private GameObject player1;
	private GameObject player2;
	
	// STATIC //
	public static LevelManager instance = null;
	
	/// <summary>
	/// Each list is compacted back to front so that RemoveAt does not shift entries that have not
	/// been checked yet.
	/// </summary>
	void Awake() {
		instance = this;
		
		for (int i = ordered.Count-1; i>=0; i--) {
			if (null == ordered[i]) {
				ordered.RemoveAt(i);
			}
		}
		for (int i = easy.Count-1; i>=0; i--) {
			if (null == easy[i]) {
				easy.RemoveAt(i);
			}
		}
		for (int i = medium.Count-1; i>=0; i--) {
			if (null == medium[i]) {
				medium.RemoveAt(i);
			}
		}
		for (int i = hard.Count-1; i>=0; i--) {
			if (null == hard[i]) {
				hard.RemoveAt(i);
			}
		}
	}
	
	void Start () {
		GameObject[] allPlayers = GameObject.FindGameObjectsWithTag("Player");
		// Needs at least two objects tagged Player; the name checks below replace this default
		// order when the names match.
		player1 = allPlayers[0];
		player2 = allPlayers[1];

		foreach (GameObject go in allPlayers) {
			if (go.gameObject.name == "player1") {
				player1 = go;
			}
			if (go.gameObject.name == "player2") {
				player2 = go;
			}
		}

		// Templates stay inactive in the scene and serve only as sources to clone.
		foreach (GameObject go in ordered) {
			go.SetActive(false);
		}
		foreach (GameObject go in easy) {
			go.SetActive(false);
		}
		foreach (GameObject go in medium) {
			go.SetActive(false);
		}
		foreach (GameObject go in hard) {
			go.SetActive(false);
		}
		if (null != last) {
			last.SetActive(false);
		}


		GameObject levelObject = PickNext();
		StartLevel(levelObject);
		HamsterFactoryScript.instance.HabillerHamster(player1);
		HamsterFactoryScript.instance.HabillerHamster(player2);
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case STATE.LEVEL_START_ANIM:
			if (!FadeManager.instance.isAnimationPlaying()) {
				state = STATE.PLAYING;
			}
			break;
		case STATE.LEVEL_END_ANIM:
			if (!FadeManager.instance.isAnimationPlaying()) {
				EndCurrentLevel();
			}
			break;
		}
	}
	
	public void StartLevel(GameObject levelObject) {
		GameObject go = (GameObject) Instantiate(levelObject);
		go.SetActive (true);
		
		GameObject spawner1 = null;
		GameObject spawner2 = null;
		
		// Each template needs direct children named Spawn1 and Spawn2; they are read from the
		// template, and the clone is created at the template's position, so their positions match.
		for (int i=0; i<levelObject.transform.childCount; i++) {
			Transform t = levelObject.transform.GetChild(i);
			if (t.gameObject.name == "Spawn1") {
				spawner1 = t.gameObject;
			}
			if (t.gameObject.name == "Spawn2") {
				spawner2 = t.gameObject;
			}
		}
		player1.transform.position = spawner1.transform.position;
		player2.transform.position = spawner2.transform.position;
		
		currentLevel = go;
		// Snaps to faded in, then fades out to reveal the level; Update moves to PLAYING once the
		// animation ends.
		FadeManager.instance.SetFaddedIn();
		FadeManager.instance.FadeOut ();
		state = STATE.LEVEL_START_ANIM;
		// Unity's GetComponentsInChildren counts only active CoinsScript components by default.
		nbCoinsTotal = currentLevel.GetComponentsInChildren<CoinsScript>().Length;
		nbCoinsCollected = 0;
		PlayerController p1 = player1.GetComponent<PlayerController>();
        p1.Reset();
        PlayerController p2 = player2.GetComponent<PlayerController>();
        p2.Reset();
    }
	
	public void RequestLevelEnd() {
		// Requests made while a fade is already running are ignored, so a level ends only once.
		if (state != STATE.PLAYING) {
			return;
		}
		FadeManager.instance.SetFaddedOut();
        FadeManager.instance.FadeIn();
		state = STATE.LEVEL_END_ANIM;
		AudioManager.instance.PlaySound(AudioManager.SOUND.YEAH);
}
	
	private void EndCurrentLevel() {
		GameObject levelObject = PickNext ();
		// When PickNext returns null it has already requested the end screen, so no new level
		// starts.
		Destroy(currentLevel);
		if(levelObject != null){
			StartLevel(levelObject);
		}
	}
	
	public GameObject PickNext() {
		if (levelIndexOrdered < ordered.Count) {
			// The counter is incremented first and the previous index is returned: from 0,
			// ordered[0] is returned and the counter becomes 1.
			levelIndexOrdered++;
			AudioManager.instance.PlayMusic(AudioManager.MUSIC.MUSIC1);
			return ordered[levelIndexOrdered-1];
		}
		if (nbEasyPlayed < nbEasyToPlay && easy.Count > 0) {
			int index = Random.Range(0,easy.Count);
			
			nbEasyPlayed++;
			GameObject next = easy[index];
			// Removing the chosen template keeps the same level from being picked twice in one
			// run.
			easy.Remove(next);
			
			AudioManager.instance.PlayMusic(AudioManager.MUSIC.MUSIC1);
			return next;
		}
		if (nbMediumPlayed < nbMediumToPlay && medium.Count > 0) {
			int index = Random.Range(0,medium.Count);
			
			nbMediumPlayed++;
			GameObject next = medium[index];
			medium.Remove(next);
			
			AudioManager.instance.PlayMusic(AudioManager.MUSIC.MUSIC2);
			return next;
		}
		if (nbHardPlayed < nbHardToPlay && hard.Count > 0) {
			int index = Random.Range(0,hard.Count);
			
			nbHardPlayed++;
			GameObject next = hard[index];
			hard.Remove(next);
			
			AudioManager.instance.PlayMusic(AudioManager.MUSIC.MUSIC3);
			return next;
		}
		if (last != null) {
			GameObject next = last;
			last = null;
			AudioManager.instance.PlayMusic(AudioManager.MUSIC.MUSIC3);
			return next;
		}
		Application.LoadLevel("EndScreen");
		return null;
	}
	
	public void SpawnPlayer(GameObject player, bool wasDead) {
		GameObject spawner1 = null;
		GameObject spawner2 = null;

		// Spawn points are looked up on the current clone, so respawns use this level's positions.
		for (int i=0; i<currentLevel.transform.childCount; i++) {
			Transform t = currentLevel.transform.GetChild(i);
			if (t.gameObject.name == "Spawn1") {
				spawner1 = t.gameObject;
			}
			if (t.gameObject.name == "Spawn2") {
				spawner2 = t.gameObject;
			}
		}

		player.SetActive(true);
		HamsterFactoryScript.instance.HabillerHamster(player);
        PlayerController pController = player.GetComponentInChildren<PlayerController>();
        if (player.gameObject.name == "player1") {
            pController.Spawn(spawner1, wasDead);         
        }
        if (player.gameObject.name == "player2") {
            pController.Spawn(spawner2, wasDead);
        }
        // A respawn clears any power-up and modifiers the player carried.
        pController.powerUpType = PlayerController.POWERUPTYPE.NONE;
        pController.modifierList.Clear();
	}
	
	/// <summary>
	/// Waits duree seconds, then respawns the player with wasDead set to true.
	/// </summary>
	IEnumerator WaitAndSpawn(GameObject player, float duree) {
		yield return new WaitForSeconds(duree);
		SpawnPlayer(player, true);
		yield return null;
	}
	
	public void WaitAndSpawnPlayer(GameObject player, float duree) {
		StartCoroutine(WaitAndSpawn(player, duree));
	}
}
