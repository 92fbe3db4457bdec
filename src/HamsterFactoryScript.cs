using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dresses a hamster in a costume picked at random.
/// </summary>
public class HamsterFactoryScript : MonoBehaviour {

	public List<Sprite> habits = new List<Sprite>();

	// STATIC //
	public static HamsterFactoryScript instance = null;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Needs a child named "habit" with a SpriteRenderer.
	/// </summary>
	public void HabillerHamster(GameObject hamster) {
		SpriteRenderer habit = hamster.transform.Find("habit").GetComponent<SpriteRenderer>();
		habit.sprite = habits[Random.Range(0, habits.Count)];
	}
}
