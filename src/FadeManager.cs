using UnityEngine;

/// <summary>
/// Covers and uncovers the screen with the alpha of a full-screen sprite on this object: faded in
/// is covered, faded out is uncovered.
/// </summary>
public class FadeManager : MonoBehaviour {

	public float duration = 0.5f;
	private SpriteRenderer sprite;
	private float target;
	private bool playing;

	// STATIC //
	public static FadeManager instance = null;

	void Awake() {
		instance = this;
		sprite = GetComponent<SpriteRenderer>();
	}

	void Update() {
		if (playing) {
			Color color = sprite.color;
			color.a = Mathf.MoveTowards(color.a, target, Time.deltaTime / duration);
			sprite.color = color;
			playing = color.a != target;
		}
	}

	public void SetFaddedIn() {
		Fade(1, false);
	}

	public void SetFaddedOut() {
		Fade(0, false);
	}

	public void FadeIn() {
		Fade(1, true);
	}

	public void FadeOut() {
		Fade(0, true);
	}

	public bool isAnimationPlaying() {
		return playing;
	}

	private void Fade(float alpha, bool animate) {
		target = alpha;
		playing = animate;
		if (!animate) {
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}
	}
}
