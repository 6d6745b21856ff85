// Test helper: starts the example's scenes and runs its typed commands, keeping what it prints.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static StringWriter output;

	// Scene 0 runs until it loads the title, as the game starts; then the scene asked for loads.
	public static void Start(int scene, int seed = 1)
	{
		Scenes.Setup();
		output = new StringWriter();
		Engine.Out = output;
		UnityEngine.Random.seed = seed;
		Engine.LoadLevel(0);
		if (scene == 0) return;
		while (Application.loadedLevel == 0) Engine.Frame();
		if (scene > 1) Engine.LoadLevel(scene);
	}

	// The level with a puzzle that records its sets, settled.
	public static RecordingPuzzle Level()
	{
		Start(3);
		RecordingPuzzle pi = new RecordingPuzzle();
		Pi = pi;
		Program.Run("frames 5");
		return pi;
	}

	// A door's puzzle: the player opens the door of that kind and, without waiting for its
	// swing, goes through as protaMovement does; runs until the level has loaded.
	public static PuzzleInfo Puzzle(TipoPuzzle kind, int seed = 1)
	{
		Start(2, seed);
		Engine.Frame();
		protaMovement pm = Find<protaMovement>();
		pm.openDoor(GameObject.Find("Door " + ((int)kind + 1)).transform.GetChild(0).gameObject);
		pm.GoToMoebWorld();
		while (Application.loadedLevel != 3) Engine.Frame();
		Engine.Frame();
		return Pi;
	}

	// Three cubes of one colour on top of a tile: a set once they have settled.
	public static void Set(int tile, MoebColor colour)
	{
		for (int i = 0; i < 3; i++) Tile(tile).AddCubeTop(colour);
	}

	// Runs the commands and returns what they printed.
	public static string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands) Program.Run(c);
		return output.ToString().Substring(from);
	}

	// The width of the first drawn texture of that name in a `show`.
	public static float Width(string shown, string texture)
	{
		foreach (string line in shown.Split('\n'))
			if (line.StartsWith("texture " + texture + " at"))
				return float.Parse(line.Split('(', ')')[1].Split(',')[2], System.Globalization.CultureInfo.InvariantCulture);
		return 0;
	}

	public static ColocaProta Cp { get { return Find<ColocaProta>(); } }
	public static MochilaCubes Bag { get { return Find<MochilaCubes>(); } }

	public static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
	public static PuzzleInfo Pi { get { return Find<NextPuzzle>().pi; } set { Find<NextPuzzle>().pi = value; } }
	public static tileCube Tile(int i) { return (tileCube)GameObject.Find("moebcube_" + i).GetComponent(typeof(tileCube)); }
}

// A puzzle that records the sets it is told of, and is won when a test says so.
class RecordingPuzzle : PuzzleInfo
{
	public readonly System.Collections.Generic.List<string> sets = new System.Collections.Generic.List<string>();
	public bool won;
	public override void EliminarConjunto(int num, MoebColor col) { sets.Add(num + " " + col); }
	public override bool Win() { return won; }
}
