using UnityEngine;

/// <summary>
/// Coin: counted by LevelManager when touched, then gone, so it counts once.
/// </summary>
public class CoinsScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		LevelManager.instance.nbCoinsCollected++;
		gameObject.SetActive(false);
	}
}
