using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds once on the first AudioSource of this object and loops music on the second; the
/// clip lists follow the order of the enums.
/// </summary>
public class AudioManager : MonoBehaviour {
	public enum SOUND {
		YEAH,
		BOUNCE,
		CHARACTER_KILL_P1,
		CHARACTER_KILL_P2,
		LASER_HIT,
	}

	public enum MUSIC {
		MUSIC1,
		MUSIC2,
		MUSIC3,
	}

	public List<AudioClip> sounds = new List<AudioClip>();
	public List<AudioClip> musics = new List<AudioClip>();
	private AudioSource soundSource;
	private AudioSource musicSource;

	// STATIC //
	public static AudioManager instance = null;

	void Awake() {
		instance = this;
		AudioSource[] sources = GetComponents<AudioSource>();
		soundSource = sources[0];
		musicSource = sources[1];
	}

	public void PlaySound(SOUND sound) {
		soundSource.PlayOneShot(sounds[(int) sound]);
	}

	public void PlayMusic(MUSIC music) {
		AudioClip clip = musics[(int) music];
		// The music already playing goes on instead of starting over.
		if (musicSource.clip == clip && musicSource.isPlaying) {
			return;
		}
		musicSource.clip = clip;
		musicSource.loop = true;
		musicSource.Play();
	}
}
