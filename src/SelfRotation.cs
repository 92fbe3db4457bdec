using UnityEngine;

/// <summary>
/// Spins around Z at speed degrees per second while isActive; clockwise true uses a negative angle.
/// </summary>
public class SelfRotation : MonoBehaviour {

	public float speed = 5f;
	public bool clockwise = true;
	public bool isActive = true;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isActive) {
			if (clockwise){
				transform.Rotate (0,0,-speed*Time.deltaTime);
			}
			else {
				transform.Rotate (0,0,speed*Time.deltaTime);
			}
		}
	}
}
