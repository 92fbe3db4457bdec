using UnityEngine;

/// <summary>
/// Tuning shared by the scripts: the bonus for finishing a level on a button and the speed
/// factors of the speed power-ups.
/// </summary>
public class GameSettings : MonoBehaviour {

	public int bonusLevelComplete = 100;
	public float powerUpSpeedUpFactor = 2.0f;
	public float powerUpSpeedDownFactor = 0.5f;

	// STATIC //
	public static GameSettings instance = null;

	void Awake() {
		instance = this;
	}
}
