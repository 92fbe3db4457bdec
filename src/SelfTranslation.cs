/*
 * Moves pointA toward pointC and pointB toward pointD over duration seconds, then back again,
 * repeating; the start positions are captured once in Start.
 */
using UnityEngine;

public class SelfTranslation : MonoBehaviour {

	public Transform pointA;
	public Transform pointB;
	public Transform pointC;
	public Transform pointD;

	private float currtime;
	public float duration = 2f;
	private Vector3 pointA_ini;
	private Vector3 pointB_ini;
	private bool isGoing = true;

	// Use this for initialization
	void Start () {
		pointA_ini = pointA.position;
		pointB_ini = pointB.position;
	}
	
	// Update is called once per frame
	void Update () {
		currtime += Time.deltaTime;
		if (currtime > duration) {
			currtime = 0f;
			isGoing = !isGoing;
		}
		// currPercent runs from 0 to 1. With duration 2 and currtime 0.5 it is 0.25, placing the
		// points a quarter along the path going out, or three quarters along it while returning.
		float currPercent = currtime / duration;
		if (isGoing) {
			pointA.position = pointA_ini + (pointC.position - pointA_ini) * currPercent;
			pointB.position = pointB_ini + (pointD.position - pointB_ini) * currPercent;
		} else {
			pointA.position = pointA_ini + (pointC.position - pointA_ini) * (1-currPercent);
			pointB.position = pointB_ini + (pointD.position - pointB_ini) * (1-currPercent);
		}
	}
}
