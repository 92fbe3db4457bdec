using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Alternates the laser on and off using the two duration lists, starting from the state set by
/// startActive.
/// </summary>
public class Lazer_pattern : MonoBehaviour {

	private Obstacle_Lazer lazer;
	public bool startActive = true;
	private bool mustActivate;
	public List<float> activeTimes = new List<float>();
	public List<float> inactiveTimes = new List<float> ();

	private List<float> durations = new List<float>();

	void Awake(){
		lazer = GetComponent<Obstacle_Lazer>();
	}

	// Use this for initialization
	void Start () {
		if (!startActive) {
			lazer.DisableLazer();
			mustActivate = true;
		}

		int index = 0;
		// Interleaves the lists into one sequence; with unequal lengths the leftover entries of
		// the longer list follow each other, e.g. active {1,2,3}, inactive {4} gives 4,1,2,3.
		while (durations.Count  <  activeTimes.Count + inactiveTimes.Count) {
			if (!mustActivate){
				if (inactiveTimes.Count > index)
					durations.Add (inactiveTimes[index]);
				if (activeTimes.Count > index)
					durations.Add (activeTimes[index]);
			}
			if (mustActivate){
				if (activeTimes.Count > index)
					durations.Add (activeTimes[index]);
				if (inactiveTimes.Count > index)
					durations.Add (inactiveTimes[index]);
			}
			index++;
		}
	
		StartCoroutine("myPattern");
	}

	/// <summary>
	/// Each pass schedules the toggle after the current duration and waits that same duration, so
	/// each state lasts its own entry; the sequence wraps to the start forever.
	/// </summary>
	private IEnumerator myPattern(){
		int index =0;
		while(true){
			if (mustActivate)
				Invoke ("Activation",durations[index]);
			else 
				Invoke ("Inactivation",durations[index]);
			mustActivate = !mustActivate;
			yield return new WaitForSeconds(durations[index]);
			index ++;
			if(index >= durations.Count){
				index = 0;
			}
		}
	}

	private void Inactivation(){
		lazer.DisableLazer ();
	}

	private void Activation(){
		lazer.EnableLazer ();
	}
}
