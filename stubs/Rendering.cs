// Stand-in for the Unity engine, not the engine: renderers, animator, text and sound as plain
// state that draws nothing; a clip that starts is written to standard output as "♪ <clip name>".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
	}

	public class LineRenderer : Renderer
	{
		private readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("♪ " + clip.name);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Console.WriteLine("♪ " + oneShot.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color = Color.white;
		public Transform rectTransform { get { return transform; } }
	}
}
