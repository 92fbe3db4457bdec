using UnityEngine;

/// <summary>
/// Reached once this component has been alive at least chrono seconds, counted from its first
/// Update.
/// </summary>
public class ObjectifChronoScript : ObjectifScript {
	
	public float chrono;
	private float aliveTime;
	
	public ObjectifChronoScript ()
	{
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		aliveTime += Time.deltaTime;
	}

	public override bool IsAtteint ()
	{
		return aliveTime >= chrono;
	}
	
	public override void Reinitialiser ()
	{
	}
}
