/*
 * Shows a floating label that rises at speedY units per second, fades linearly in the player's
 * colour and is destroyed after ttl seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextScript : MonoBehaviour
{
	private float time;
	public Text text;
	public float ttl = 1.0f;
	public float speedY = 3.0f;
	public string txt;
	public int player;
	public Color colorP1 = Color.green;
	public Color colorP2 = Color.green;

	// Use this for initialization
	void Awake ()
	{
		// ttl is read here, so changing it after Awake does not change the lifetime.
		Destroy (gameObject, ttl);
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;
		// factor goes from 0 to 1 over ttl; at half of ttl the alpha is 0.5.
		float factor = time / ttl;
		Vector3 pos = text.rectTransform.position;
		pos.y += speedY*Time.deltaTime;
		text.rectTransform.position = pos;
		Color color = player == 1 ? colorP1 : colorP2;
		color.a = 1.0f - factor;
		text.color = color;
	}
}
