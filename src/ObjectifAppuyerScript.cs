using UnityEngine;

/// <summary>
/// Reached while the linked button is active; resetting deactivates that button.
/// </summary>
public class ObjectifAppuyerScript : ObjectifScript {

	public BoutonScript bouton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override bool IsAtteint ()
	{
		return bouton.isActive;
	}
	
	public override void Reinitialiser ()
	{
		bouton.Desactivate();
	}
}
