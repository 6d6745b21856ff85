/*
 * Exercises the hub scene through Play, where key holds and mouse commands move the player and the
 * camera. Each check reads back positions, rotations, material colours, PlayerPrefs or the printed
 * output. The static helpers look objects up again on every call, so a test never holds a
 * reference from an earlier scene load. Tiles are gathered by searching the scene for every
 * tileMovement component, and door tiles are told apart from floor tiles by portaTile.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The hub (scene 2): walking, camera, floor and door tiles, progress keys, the backpack HUD check,
// entering a puzzle.
public class HubTests
{
	static Transform Prota { get { return GameObject.Find("Prota").transform; } }
	static tileMovement[] Tiles() { return Object.FindObjectsOfType(typeof(tileMovement)).Cast<tileMovement>().ToArray(); }
	/// <summary>
	/// Door k's first child is the object that door tiles keep in their porta field, and its
	/// material alpha is the fade the tests read. Child 1 of the same door is used as the NPC.
	/// </summary>
	static GameObject Door(int k) { return GameObject.Find("Door " + k).transform.GetChild(0).gameObject; }
	static Color Face(tileMovement t) { return t.transform.GetChild(0).renderer.material.color; }
	/// <summary>
	/// The tile nearest the player by straight-line distance is taken as the tile underfoot. The
	/// floor-corner test instead asks for any tile within half a unit on x and z.
	/// </summary>
	static tileMovement Under() { return Tiles().OrderBy(t => Vector3.Distance(t.transform.position, Prota.position)).First(); }

	[Fact]
	public void WalkRelativeToTheCameraWhichOrbitsAndZoomsWithinBounds()
	{
		Play.Start(2);
		string run = Play.Run("hold d", "frames 10", "release d");
		Assert.Contains("anim cubeman run", run);
		Assert.Equal(30.6f, Prota.position.x, 2);
		Assert.Contains("anim cubeman idle", Play.Run("frames 1"));
		// Mouse X turns the camera a quarter turn, so W now walks along +x.
		Play.Run("mouse 45 0 0", "frames 1", "mouse 0 0 0", "hold w", "frames 10", "release w");
		Assert.Equal(31.6f, Prota.position.x, 1);
		Assert.Equal(-50f, Prota.position.z, 1);
		Transform cam = GameObject.Find("Camera").transform;
		// Large second and third mouse values in one direction pin pitch at 50 degrees and
		// distance at 1.3. The opposite values pin them at 15 and 40, so both are clamped to a
		// range rather than scaled without limit.
		Play.Run("mouse 0 -100 100", "frames 1");
		Assert.Equal(50f, cam.rotation.eulerAngles.x, 1);
		Assert.Equal(1.3f, Vector3.Distance(cam.position, Prota.position), 2);
		Play.Run("mouse 0 100 -100", "frames 1");
		Assert.Equal(15f, cam.rotation.eulerAngles.x, 1);
		Assert.Equal(40f, Vector3.Distance(cam.position, Prota.position), 2);
	}

	[Fact]
	public void FloorSettlesGlowsTakesTheDoorsColourGrowsAheadAndDropsBehind()
	{
		Play.Start(2);
		// Before any frame runs there are 40 floor tiles. Walking must later push that count past
		// 80 as floor is added ahead of the player.
		Assert.Equal(40, Tiles().Count(t => !t.portaTile));
		Assert.Contains("texture hubLogo at (256, 768,", Play.Run("frames 4", "show"));
		Assert.Contains("texture hubLogo at (256, 612,", Play.Run("press space", "frames 25", "show"));
		tileMovement under = Under();
		Assert.Equal(22.31f, under.transform.position.y, 2);
		Assert.True(Face(under).r >= 1);
		Play.Run("hold w", "frames 60");
		Color c = Face(Under());
		Assert.True(c.r > c.g && c.r > c.b, "door 1-1 (red) is the nearest");
		Assert.True(Tiles().Count(t => !t.portaTile) > 80);
		Play.Run("frames 110", "release w");
		// By now at least one tile carries a Rigidbody. The number of floor tiles behind z -52
		// then has to fall over the next 150 frames as they drop.
		Assert.Contains(Tiles(), t => t.rigidbody != null);
		int left = Tiles().Count(t => !t.portaTile && t.transform.position.z < -52);
		Play.Run("frames 150");
		Assert.True(Tiles().Count(t => !t.portaTile && t.transform.position.z < -52) < left);
	}

	[Fact]
	public void Floor_IsLaidAllTheWayPastADoorPlatformsCorner()
	{
		// Seed 7 replaces the default seed 1 for Random. The walk then holds A for 300 frames, and
		// after every single frame a tile must lie within half a unit of the player on x and z.
		Play.Start(2, 7);
		Play.Run("frames 60", "hold w", "frames 60", "release w", "hold a");
		for (int f = 0; f < 300; f++)
		{
			Play.Run("frames 1");
			Assert.Contains(Tiles(), t => Mathf.Abs(t.transform.position.x - Prota.position.x) <= 0.5f && Mathf.Abs(t.transform.position.z - Prota.position.z) <= 0.5f);
		}
	}

	[Fact]
	public void DoorPlatformGlowsUnderThePlayerTheDoorFadesAndTheNpcSpeaksNearby()
	{
		Play.Start(2);
		Play.Run("frames 1");
		// After one frame, each of doors 1 to 6 owns exactly 84 tiles whose porta field is that
		// door's object.
		Assert.All(Enumerable.Range(1, 6), k => Assert.Equal(84, Tiles().Count(t => t.porta == Door(k))));
		Play.Run("frames 2");
		// Two frames later, away from the door, its alpha is 0.41 and no text object exists.
		// Standing on its platform raises the alpha above 1 and creates a text object whose
		// grandparent is Door 1.
		Assert.Equal(0.41f, Door(1).renderer.material.color.a, 2);
		Assert.Null(GameObject.Find("text"));
		Transform npc = GameObject.Find("Door 1").transform.GetChild(1);
		Play.Run("hold w", "frames 130", "release w", "frames 5");
		tileMovement under = Under();
		Assert.True(under.portaTile);
		Assert.Equal(1.1f, Face(under).r, 1);
		Assert.Equal(0.4f, Face(under).g, 1);
		Assert.True(Door(1).renderer.material.color.a > 1);
		Assert.Equal("Door 1", GameObject.Find("text").transform.parent.parent.name);
		// The NPC must sit in a 0.3 band starting 0.9 above the door object. For example, a door
		// at y 10 allows an NPC height between 10.9 and 11.2.
		float y = Door(1).transform.position.y + 0.9f;
		Assert.InRange(npc.position.y, y, y + 0.3f);
		Vector3 toProta = Prota.position - npc.position;
		// Only horizontal direction is compared, so y is dropped from both vectors. A dot above
		// 0.99 means the facing is within about 8 degrees of the player.
		toProta.y = 0;
		// LookAt, then tipped back to x = 230: the tipped model's -forward points at the player.
		Vector3 facing = -npc.forward;
		facing.y = 0;
		Assert.True(Vector3.Dot(facing.normalized, toProta.normalized) > 0.99f);
		Play.Run("hold s", "frames 60", "release s", "frames 1");
		Assert.Null(GameObject.Find("text"));
	}

	[Fact]
	public void KeypadMarksLevelsDoneAndClearsThemAndRReloadsTheHub()
	{
		Play.Start(2);
		Play.Run("frames 1");
		tileMovement tile = Tiles().First(t => t.porta == Door(2));
		// Keypad 2 stores 1 under PlayerPrefs key 1-2 and turns door 2's tiles to r 0.3, g 1.
		// Keypad 0 stores 0 again, and within 50 frames the red channel is back above 0.5.
		Play.Run("press keypad2", "frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("1-2"));
		Assert.Equal(0.3f, Face(tile).r, 1);
		Assert.Equal(1f, Face(tile).g, 1);
		Play.Run("press keypad0", "frames 50");
		Assert.Equal(0, PlayerPrefs.GetInt("1-2"));
		Assert.True(Face(tile).r > 0.5f);
		Assert.Contains("scene 2 hub", Play.Run("press r"));
	}

	[Fact]
	public void EnteringADoorBuildsItsPuzzleLoadsTheLevelAndReturnsToTheDoor()
	{
		Play.Start(2);
		// Holding D for 100 frames brings the player to door 2. The position is kept to check
		// where the player comes back after the level.
		Play.Run("hold d", "frames 100", "release d");
		Vector3 there = Prota.position;
		Vector3 closed = Door(2).transform.right;
		Assert.Contains("anim cubeman openDoor", Play.Run("press e", "frames 25"));
		Assert.True(Vector3.Dot(closed, Door(2).transform.right) < 0.98f, "the door swings");
		// Frame 320 after E the level has loaded. Its puzzle is a PuzzleInfoPatronesMochila of
		// dificultad 1, and its ntiles equals the number of ring cubes CreateMoeb built, so the
		// door's puzzle sets the ring size.
		Assert.Contains("scene 3 level", Play.Run("frames 295"));
		PuzzleInfoPatronesMochila pi = Assert.IsType<PuzzleInfoPatronesMochila>(Play.Pi);
		Assert.Equal(1, pi.dificultad);
		Assert.InRange(pi.ntiles, 30, 49);
		Assert.Equal(pi.ntiles, Play.Find<CreateMoeb>().cubes.Length);
		// Backspace leaves the level. Within 250 frames the hub is back and the player stands
		// within 0.01 of where E was pressed.
		Assert.Contains("scene 2 hub", Play.Run("press backspace", "frames 250"));
		Assert.True(Vector3.Distance(there, Prota.position) < 0.01f);
	}

	// The backpack's icons, newest first, after the objective's frame and colour.
	static string[] IconLines(string shown)
	{
		// Only texture lines count here, with fades and the hub logo removed. Skip(2) then drops
		// the objective's two textures, so a list of frame, colour, green, red leaves green, red.
		return shown.Split('\n').Where(l => l.StartsWith("texture ") && !l.Contains("fade") && !l.Contains("hubLogo")).Skip(2).ToArray();
	}
	/// <summary>
	/// The texture name is the second space-separated word, so "texture green at (...)" gives
	/// green.
	/// </summary>
	static string[] Icons(string shown) { return IconLines(shown).Select(l => l.Split(' ')[1]).ToArray(); }

	[Fact]
	public void BackpackHudAddsPopsWithAShrinkAndPicksANewObjective()
	{
		Play.Start(2);
		Play.Run("frames 1");
		// The icons are listed newest first, so P pushed green and U pushed blue, which is the
		// reverse of the key order.
		Assert.Equal(new[] { "green", "red", "yellow", "blue" }, Icons(Play.Run("press u", "press i", "press o", "press p", "frames 30", "show")));
		// K pops the newest icon. Ten frames later green is still drawn first but narrower than
		// 46, and after 30 more frames it is gone.
		string popping = Play.Run("press k", "frames 10", "show");
		Assert.Equal("green", Icons(popping)[0]);
		Assert.InRange(Play.Width(string.Join("\n", IconLines(popping)), "green"), 1, 45);
		Assert.Equal(new[] { "red", "yellow", "blue" }, Icons(Play.Run("frames 30", "show")));
		string before = Play.Run("show").Split('\n')[2];
		bool changed = false;
		// The third line of a bare show is compared after each L press. Up to ten presses are
		// allowed, so a press that leaves the line unchanged does not fail the test; one change is
		// enough.
		for (int i = 0; i < 10 && !changed; i++) changed = Play.Run("press l", "show").Split('\n')[2] != before;
		Assert.True(changed);
	}
}
