/*
 * Animates a player falling into a trap. The object first eases toward the trap position, then
 * shrinks, sinks and spins until its scale reaches zero, and finally destroys itself and asks
 * LevelManager to respawn the stored player. setPositionTrappe and setPlayer must be called before
 * the first Update.
 */
using UnityEngine;

public class TrappeAnimationScript : MonoBehaviour {

	private bool isPosition = false;

	//Paramètre a la main pour choisr vitesse ou changer la forme de l'animation
	public float vitesseGoToTrappe = 10;
	public float vitesseChute = 1.5f;
	public float vitesseRotation = 400;
	public float vitesseTranslation = 0.3f;

	private Vector3 positionTrappe = new Vector3();

	private float epsilon = 0.05f;

	private GameObject player;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		Vector3 spritepos = this.gameObject.transform.localPosition;

		// Once both axes are within epsilon, the isPosition latch keeps the fall phase running
		// even as the object sinks away from the target.
		if ((Mathf.Abs(spritepos.x - positionTrappe.x) <= epsilon && Mathf.Abs(spritepos.y - positionTrappe.y) <= epsilon) || isPosition) {
			isPosition = true;


			Vector3 scale = this.gameObject.transform.localScale;
			// Clamping at zero lets the exact comparison below become true.
			scale.x = Mathf.Max(0, scale.x - Time.deltaTime*vitesseChute);
			scale.y = Mathf.Max(0, scale.y - Time.deltaTime*vitesseChute);
			this.gameObject.transform.localScale = scale;

			spritepos.y -= Time.deltaTime*vitesseTranslation;


			this.gameObject.transform.localPosition = spritepos;

			this.gameObject.transform.Rotate(0, 0, Time.deltaTime*vitesseRotation);

			if(scale.x == 0){

				this.GetComponentInChildren<SpriteRenderer>().enabled = false;

				Destroy(this.gameObject);

				LevelManager.instance.SpawnPlayer(player, true);
			}



		}else{
			// Each frame covers dt·vitesseGoToTrappe of the remaining gap, about 17% at 60 fps, so
			// the motion slows near the target.
			spritepos.x += Time.deltaTime*(positionTrappe.x - spritepos.x)*vitesseGoToTrappe;
			spritepos.y += Time.deltaTime*(positionTrappe.y - spritepos.y)*vitesseGoToTrappe;
			
			this.gameObject.transform.localPosition = spritepos;
		}

	}

	public void setPositionTrappe(Vector3 position){
		this.positionTrappe = position;
		// The target is set 0.2 above the given position.
		this.positionTrappe.y += 0.2f;
	}

	public void setPlayer(GameObject player){
		this.player = player;
	}
}
