using UnityEngine;



/// <summary>
/// Draws a beam from pointA toward pointB, stopping at the first wall or player hit, and
/// electrocutes any player it reaches.
/// </summary>
public class Obstacle_Lazer : MonoBehaviour {

	public Transform pointA; //Your first point
	public Transform pointB; //Your second point
	public bool pointA_isVisible = true; //If true, will show image
	public bool pointB_isVisible = true;
	public bool lineRendererTestDisplay = true;

	private SpriteRenderer spritePointA; //The image component of the first point
	private SpriteRenderer spritePointB;

	private float distanceMax; //The distance between point A and Point B
	private LineRenderer[] lineRenderers; //Line renderer points
	/// <summary>
	/// Only these layers stop the beam; anything else is passed through.
	/// </summary>
	private string[] layerList = {"Wall","Player1","Player2"}; //List of layerMask for raycast

	private Ray2D ray;
	private RaycastHit2D raycastHit;



	// Use this for initialization
	void Awake () {
		lineRenderers = GetComponentsInChildren<LineRenderer>(); 
	}


	void Start () {
		//Getting the spritesrenders of points
		spritePointA = pointA.GetComponent<SpriteRenderer>(); 
		spritePointB = pointB.GetComponent<SpriteRenderer>(); 


		if (!pointA_isVisible)
			spritePointA.sprite = null;
		if (!pointB_isVisible)
			spritePointB.sprite = null;

	}
	
	// Update is called once per frame
	void Update () {
		// The first renderer's state stands for all of them, since Enable and Disable always
		// switch every renderer together.
		if(lineRenderers[0].enabled){ //If the lazer is active
			//Rendering start points and defining ray
			foreach (LineRenderer l in lineRenderers) {
				l.SetPosition (0, pointA.position);
			}
			ray.origin = pointA.position;
			ray.direction = pointB.position - pointA.position;
			ray.direction.Normalize ();
			distanceMax = (pointB.position - pointA.position).magnitude;
			
			//Raycasting
			raycastHit = Physics2D.Raycast (pointA.position, pointB.position - pointA.position, distanceMax, LayerMask.GetMask (layerList));
			
			//Draw lazer
			if (raycastHit.collider != null) { //If there is a collision before the expected point b
				foreach(LineRenderer l in lineRenderers){
					l.SetPosition (1, raycastHit.point);
				}
				//Deal damages if it touches a player
				if (raycastHit.collider.gameObject.tag == "Player") {
					PlayerController p = raycastHit.collider.gameObject.GetComponent<PlayerController> ();
					p.Electrocute ();
				}
			} else
			{
				foreach(LineRenderer l in lineRenderers){
					l.SetPosition (1, pointB.position);
				}
			}
		}
	}

	public void EnableLazer(){
		foreach (LineRenderer l in lineRenderers) {
			l.enabled = true;
		}
	}
	public void DisableLazer(){
		foreach (LineRenderer l in lineRenderers) {
			l.enabled = false;
		}
	}
}
