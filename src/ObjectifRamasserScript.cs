using UnityEngine;

/// <summary>
/// Never reached, so a mission that includes it never completes.
/// </summary>
public class ObjectifRamasserScript : ObjectifScript {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override bool IsAtteint ()
	{
		return false;
	}
	
	public override void Reinitialiser ()
	{
	}
}
