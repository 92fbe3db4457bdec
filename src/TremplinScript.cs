/*
 * Pad that makes the entering object's child PlayerController jump with force, then runs the base
 * trigger handling.
 */
using UnityEngine;
public class TremplinScript : DalleScript {

	public float force = 15f;
	

	public override void OnTriggerEnter2DCustom (GameObject coll)
	{
		PlayerController player = coll.GetComponentInChildren<PlayerController> ();
		player.Jump (force);
		base.OnTriggerEnter2DCustom(coll);
	}
}
