using UnityEngine;

/// <summary>
/// Floor tile, activated when something enters its trigger; missions can also switch it.
/// </summary>
public class DalleScript : MonoBehaviour {

	public bool isActive = false;

	public void Activate() {
		isActive = true;
	}

	public void Desactivate() {
		isActive = false;
	}

	void OnTriggerEnter2D(Collider2D other) {
		OnTriggerEnter2DCustom(other.gameObject);
	}

	public virtual void OnTriggerEnter2DCustom(GameObject coll) {
		Activate();
	}
}
