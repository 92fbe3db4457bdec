/*
 * Objective met when collected coins equal the level total; a level with zero coins meets it at
 * once.
 */
using UnityEngine;

public class ObjectifAllCoinsCollectedScript : ObjectifScript {

	public override bool IsAtteint ()
	{
		return LevelManager.instance.nbCoinsCollected == LevelManager.instance.nbCoinsTotal;
	}
	
	public override void Reinitialiser ()
	{
	}
}
