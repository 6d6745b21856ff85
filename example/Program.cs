// The start: makes the prefabs and scenes, loads scene 0, then reads typed commands, one a line,
// and runs frames (see README.md for the commands).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Setup();
		Engine.LoadLevel(0);
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>
	/// Stops early if a frame quits the application, so later frames of the count don't run.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n && !Engine.Quitting; i++) Engine.Frame(); }

	public static void Run(string line)
	{
		// Splits on spaces and drops empty pieces, so extra spacing between words does no harm.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		// Numbers use the invariant culture, so "0.5" reads the same in any locale; frames and
		// seed cut the value down to an int.
		Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "frames": Frames((int)num(1)); break;
			case "hold": Input.Hold(w[1]); break;
			case "release": Input.Release(w[1]); break;
			// Holds the key for exactly one frame, so a script that asks whether the key went down
			// sees it in that frame.
			case "press": Input.Hold(w[1]); Frames(1); Input.Release(w[1]); break;
			case "mouse": Input.SetMouse(num(1), num(2), num(3)); break;
			case "seed": UnityEngine.Random.seed = (int)num(1); break;
			// With a fourth word, the message carries that number as an int argument; otherwise it
			// is sent with none.
			case "send":
				GameObject target = GameObject.Find(w[1]);
				if (target == null) Engine.Out.WriteLine("no object " + w[1]);
				else if (w.Length > 3) target.SendMessage(w[2], (int)num(3));
				else target.SendMessage(w[2]);
				break;
			case "show":
				foreach (string s in Engine.Drawn) Engine.Out.WriteLine(s);
				foreach (string s in GUI.ShownTexts()) Engine.Out.WriteLine(s);
				break;
			case "where":
				GameObject g = GameObject.Find(w[1]);
				Engine.Out.WriteLine(g == null ? "no object " + w[1] : w[1] + " at " + g.transform.position);
				break;
			default: Engine.Out.WriteLine("unknown command " + w[0]); break;
		}
	}
}
