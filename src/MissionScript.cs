/*
 * Decides when a mission is complete and what happens then. Start gathers objective components
 * from this object and its children, plus action components from this object only, and Update
 * polls IsAcheived every frame. Once every objective reports reached, the mission either launches
 * its actions or, if it has none, scores a completion bonus for the button presser(s) and requests
 * the level end. It then latches as achieved so this happens once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionScript : MonoBehaviour {

	public bool isAcheived = false;
	private List<ObjectifScript> objectifs = new List<ObjectifScript>();
	private List<MissionActionScript> actions = new List<MissionActionScript> ();

	// Use this for initialization
	void Start () {
		objectifs.AddRange(GetComponents<ObjectifScript> ());
		objectifs.AddRange(GetComponentsInChildren<ObjectifScript> ());
		actions.AddRange (GetComponents<MissionActionScript>());

	}
	
	// Update is called once per frame
	void Update () {
		IsAcheived ();
	}

	/// <summary>
	/// Returns true at once after the latch is set; otherwise it re-sorts the objectives by order
	/// on each call and ANDs their results. With an empty objective list the result is true, so the
	/// mission completes on its first Update.
	/// </summary>
	public bool IsAcheived() {
		//si déjà acheivé --> retourne true
		if (isAcheived)
			return true;
		//trie la liste objectif par ordre
		objectifs.Sort(delegate(ObjectifScript obj1, ObjectifScript obj2) { //delegate en c# --> fonction anonyme
		                                                                   // la fonction prend les paramètres et retourne un int
			return obj1.order.CompareTo(obj2.order);
		});
		//vrai si tous les objectifs sont atteints, faux sinon
		bool tousAtteints = true;
		bool isAlmost = false;
		foreach (ObjectifScript obj in objectifs) {
			// &= does not short-circuit, so IsAtteint runs on every objective even after one has
			// failed.
			tousAtteints &= obj.IsAtteint();
			isAlmost = !tousAtteints && obj.IsAtteint();
		}

		if (tousAtteints && !isAcheived) {
			if(actions.Count == 0)
			{
				ObjectifAppuyerScript[] objs = GetComponentsInChildren<ObjectifAppuyerScript>();
				// Only one or two press objectives earn the bonus; any other count skips scoring
				// but still ends the level.
				if(objs.Length == 1)
				{
					PlayerController player = objs[0].bouton.lastPressPlayer;
					// Layer 9 passes 1 as the first AddScore argument; any other layer passes 2.
					if(player.gameObject.layer == 9)
						GameData.instance.AddScore(1,GameSettings.instance.bonusLevelComplete,player.gameObject.transform.position);
					else
						GameData.instance.AddScore(2,GameSettings.instance.bonusLevelComplete,player.gameObject.transform.position);
				}
				else if(objs.Length == 2)
				{
					foreach(ObjectifAppuyerScript obj in objs)
					{
						PlayerController player = obj.bouton.lastPressPlayer;
						if(player.gameObject.layer == 9)
							GameData.instance.AddScore(1,GameSettings.instance.bonusLevelComplete,player.gameObject.transform.position);
						else
							GameData.instance.AddScore(2,GameSettings.instance.bonusLevelComplete,player.gameObject.transform.position);
					} 
				}
				LevelManager.instance.RequestLevelEnd();
			}
			else
			{
				foreach(MissionActionScript action in actions)
				{
					action.Launch();
				}
			}
		}
		// Latching here keeps the completion branch from running again on later frames.
		isAcheived = tousAtteints;
		return tousAtteints;
	}
}

public abstract class MissionActionScript : MonoBehaviour {
	public abstract void Launch();
}

public class MissionActionHideDalle : MissionActionScript {
	public DalleScript dalle;
	
	public override void Launch ()
	{
		dalle.gameObject.SetActive(false);
	}
}

public class MissionActionShowDalle : MissionActionScript {
	public DalleScript dalle;
	
	public override void Launch ()
	{
		dalle.gameObject.SetActive(true);
	}
}

public class MissionActionActivateDalle : MissionActionScript {
	public DalleScript dalle;
	
	public override void Launch ()
	{
		dalle.Activate();
	}
}

public class MissionActionDesactivateDalle : MissionActionScript {
	public DalleScript dalle;
	
	public override void Launch ()
	{
		dalle.Desactivate();
	}
}
