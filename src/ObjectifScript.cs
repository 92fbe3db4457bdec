using UnityEngine;

/// <summary>
/// Base for mission objectives; order sets their sort position and defaults to -1.
/// </summary>
public abstract class ObjectifScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public abstract bool IsAtteint();

	public abstract void Reinitialiser();

	public int order = -1;
}
