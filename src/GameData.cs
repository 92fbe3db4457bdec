using UnityEngine;

/// <summary>
/// Scores and deaths of both players for the whole run.
/// </summary>
public class GameData : MonoBehaviour {

	public int nbDeathJ1;
	public int nbDeathJ2;
	public int scoreJ1;
	public int scoreJ2;
	// Text + TextScript shown where the points were won.
	public GameObject scoreText;

	// STATIC //
	public static GameData instance = null;

	void Awake() {
		instance = this;
	}

	public void AddScore(int player, int score, Vector3 position) {
		if (player == 1) {
			scoreJ1 += score;
		} else {
			scoreJ2 += score;
		}
		GameObject go = (GameObject) Instantiate(scoreText);
		go.transform.position = position;
		TextScript script = go.GetComponent<TextScript>();
		script.player = player;
		script.text.text = "+" + score;
	}
}
