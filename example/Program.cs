// Plays Unity's part for the game: builds the scenes (Scenes.cs), turns standard input into the
// players' keys, runs frames of 1/60 s on the stand-in engine and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	private static readonly string[] axisNames = { "Horizontal", "Vertical", "Horizontal2", "Vertical2" };

	public static void Main()
	{
		Scenes.Start("SplashScreen");
		Print();
		string line;
		while (!Scenes.ended && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float[] keys = new float[words.Length];
			if (words.Length == 0 || words.Length > 5 || !int.TryParse(words[0], out int frames)
				|| !words.Skip(1).Select((w, i) => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out keys[i])).All(ok => ok)) {
				Console.WriteLine("expected: frames [h1 v1 h2 v2]");
				continue;
			}
			Play(frames, keys);
			Print();
		}
	}

	/// <summary>Holds the axes Horizontal, Vertical, Horizontal2 and Vertical2 for that many frames; missing ones are 0.</summary>
	public static void Play(int frames, params float[] keys)
	{
		for (int i = 0; i < axisNames.Length; i++) {
			Input.axes[axisNames[i]] = i < keys.Length ? keys[i] : 0;
		}
		for (int f = 0; f < frames && !Scenes.ended; f++) {
			Engine.Step(1 / 60f);
		}
	}

	private static void Print()
	{
		Console.WriteLine(Format("t={0:0.00} scene={1}", Time.time, Engine.scene));
		foreach (Behaviour b in UnityEngine.Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled)) {
			Transform t = b.transform;
			string at = Format(" ({0:0.00}, {1:0.00})", t.position.x, t.position.y);
			Color? color = null;
			string shown = null;
			if (b is LineRenderer line) {
				shown = Format("line ({0:0.00}, {1:0.00})-({2:0.00}, {3:0.00})", line.GetPosition(0).x, line.GetPosition(0).y, line.GetPosition(1).x, line.GetPosition(1).y);
			} else if (b is SpriteRenderer sprite) {
				shown = (sprite.sprite == null ? "none" : sprite.sprite.name) + at;
				color = sprite.color;
			} else if (b is Text text) {
				shown = "\"" + text.text + "\"" + at;
				color = text.color;
			}
			if (shown != null) {
				Console.WriteLine("  " + b.gameObject.name + " " + shown
					+ (color != null && color.Value.a < 1 ? Format(" alpha={0:0.00}", color.Value.a) : "")
					+ (t.localScale.x != 1 ? Format(" scale={0:0.00}", t.localScale.x) : "")
					+ (t.localEulerAngles.z != 0 ? Format(" rot={0:0.00}", t.localEulerAngles.z) : ""));
			}
		}
	}

	private static string Format(string format, params object[] args)
	{
		return string.Format(CultureInfo.InvariantCulture, format, args);
	}
}
