using UnityEngine;

/// <summary>
/// Button: pressed when a player steps on it, remembering who pressed it last.
/// </summary>
public class BoutonScript : DalleScript {

	public PlayerController lastPressPlayer;

	public override void OnTriggerEnter2DCustom(GameObject coll) {
		lastPressPlayer = coll.GetComponentInChildren<PlayerController>();
		base.OnTriggerEnter2DCustom(coll);
	}
}
