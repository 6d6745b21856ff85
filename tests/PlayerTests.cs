/*
 * Drives the player in the level scene, mostly after Play.Level has installed a RecordingPuzzle.
 * It checks running along pos_lin, the ground pound, picking up with Fire2 and dropping with S
 * through the backpack, the backpack HUD widths, the camera limits, and the win or give-up path
 * back to the hub. Assertions read ColocaProta and MochilaCubes state, tile stacks, and the
 * printed anim and sound lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player in the level (scene 3): running, steps, pound, pick up, drop, HUD, camera, the end.
public class PlayerTests
{

	[Fact]
	public void RunsAlongTheStripJumpsOneCubeStepsIsBlockedByHigherAndTurns()
	{
		Play.Level();
		// Tile 3 gets one cube and tile 7 two. The single cube can be jumped onto, while the
		// two-cube stack stops the player, so pos_lin ends between 6.5 and 7.
		Play.Tile(3).AddCubeTop(MoebColor.red);
		Play.Tile(7).AddCubeTop(MoebColor.blue);
		Play.Tile(7).AddCubeTop(MoebColor.green);
		Assert.Contains("anim model run", Play.Run("frames 30", "hold d", "frames 12", "release d", "frames 5"));
		Assert.Equal(2.4f, Play.Cp.pos_lin, 2);
		Assert.Contains("anim model jump", Play.Run("hold d", "frames 6", "release d", "frames 60"));
		// On tile 3's cube the player rests 0.5 above the tile along its up, which is 0.4 above
		// the 0.1 it rests at over a bare tile.
		Assert.Equal(0.5f, Vector3.Dot(Play.Cp.transform.position - Play.Tile(3).transform.position, Play.Cp.transform.up), 1);
		Play.Run("hold d", "frames 40", "release d", "frames 60", "hold d", "frames 20", "release d");
		Assert.InRange(Play.Cp.pos_lin, 6.5f, 7f);
		Vector3 facing = Play.Cp.model.transform.forward;
		Play.Run("hold a", "frames 3", "release a");
		// A three-frame tap of A reverses the model's forward to within about 8 degrees and clears
		// right.
		Assert.True(Vector3.Dot(facing, Play.Cp.model.transform.forward) < -0.99f);
		Assert.False(Play.Cp.right);
		// Past one lap the player runs on the other face of the same tiles.
		Play.Cp.pos_lin = 49.7f;
		Play.Run("hold d", "frames 3", "release d", "frames 1");
		Assert.InRange(Play.Cp.pos_lin, 50f, 51f);
		Assert.True(Vector3.Dot(Play.Cp.transform.up, Play.Tile(0).transform.up) < -0.9f);
	}

	[Fact]
	public void GroundPoundKnocksTheCubeUnderfootThroughAfterAShortWhile()
	{
		Play.Level();
		Play.Tile(0).AddCubeTop(MoebColor.red);
		Play.Run("frames 30");
		string pound = Play.Run("press space", "frames 5");
		Assert.Contains("sound pound", pound);
		Assert.Contains("anim model push", pound);
		// Right after the pound, zeroIndex is still 0. Ten frames later hit_red has played and the
		// red cube has moved from the top of the tile to the bottom.
		Assert.Equal(0, Play.Tile(0).zeroIndex);
		Assert.Contains("sound hit_red", Play.Run("frames 10"));
		Assert.Equal(1, Play.Tile(0).getNumCubsBot());
		Assert.Equal(0, Play.Tile(0).getNumCubsTop());
	}

	[Fact]
	public void PickUpTakesTheNeighbourAtFootHeightOrCannot()
	{
		Play.Level();
		Play.Tile(1).AddCubeTop(MoebColor.yellow);
		// Fire2 moves tile 1's yellow cube into the bag, and a second Fire2 with nothing there
		// gives cantDoThat. With four blues then pushed onto the bag, a red cube at foot height is
		// refused as well and stays on the tile.
		Assert.Contains("anim model get", Play.Run("frames 30", "press Fire2", "frames 30"));
		Assert.Equal(MoebColor.yellow, (MoebColor)Play.Bag.GetTop());
		Assert.Equal(0, Play.Tile(1).cubeStack.Count);
		Assert.Contains("anim model cantDoThat", Play.Run("press Fire2", "frames 60"));
		Play.Tile(1).AddCubeTop(MoebColor.red);
		for (int i = 0; i < 4; i++) Play.Bag.Push(MoebColor.blue);
		Assert.Contains("anim model cantDoThat", Play.Run("frames 30", "press Fire2", "frames 2"));
		Assert.Equal(1, Play.Tile(1).cubeStack.Count);
	}

	[Fact]
	public void DropPlacesTheTopCubeUnderfootWithItsSound()
	{
		Play.Level();
		Play.Bag.Push(MoebColor.green);
		Play.Bag.Push(MoebColor.blue);
		// The bag holds green under blue. S drops the top cube, blue, onto tile 0 with place_blue,
		// leaves green on top of the bag, and raises the player to 0.5.
		string drop = Play.Run("frames 30", "press s", "frames 60");
		Assert.Contains("anim model drop", drop);
		Assert.Contains("sound place_blue", drop);
		Assert.Equal(1, Play.Tile(0).getNumCubsTop());
		Assert.Equal(MoebColor.blue, Play.Tile(0).getColorAt(0));
		Assert.Equal(MoebColor.green, (MoebColor)Play.Bag.GetTop());
		Assert.Equal(0.5f, Vector3.Dot(Play.Cp.transform.position - Play.Tile(0).transform.position, Play.Cp.transform.up), 1);
	}

	[Fact]
	public void Backpack_ASecondDropWithinTheShrinkOfTheLastCubeIsRefused()
	{
		Play.Level();
		Play.Tile(1).AddCubeTop(MoebColor.red);
		Play.Run("frames 30", "press Fire2", "frames 30");
		// A second S 18 frames after the first falls inside the last cube's shrink. It must print
		// no error, and 12 frames of D afterwards still bring pos_lin to between 1 and 2.
		string printed = Play.Run("press s", "frames 18", "press s", "frames 60", "hold d", "frames 12", "release d");
		Assert.DoesNotContain("error", printed);
		Assert.InRange(Play.Cp.pos_lin, 1, 2);
	}

	[Fact]
	public void Backpack_APickWithinTheShrinkOfADropKeepsOnlyThePickedCube()
	{
		Play.Level();
		foreach (MoebColor c in new[] { MoebColor.red, MoebColor.green, MoebColor.blue, MoebColor.yellow }) Play.Tile(1).AddCubeTop(c);
		// Each pick takes tile 1's cube at foot height, first red and then green. S drops green on
		// tile 0 and lifts the player one cube, so the next Fire2 reaches yellow rather than blue,
		// leaving red and yellow in the bag.
		Play.Run("frames 30", "press Fire2", "frames 40", "press Fire2", "frames 40");
		Assert.Contains("anim model get", Play.Run("press s", "frames 25", "press Fire2", "frames 60"));
		Assert.Equal(MoebColor.green, Play.Tile(0).getColorAt(0));
		Assert.Equal(new[] { MoebColor.red, MoebColor.yellow }, Enumerable.Range(0, Play.Bag.stack.length).Select(i => (MoebColor)Play.Bag.stack[i]));
	}

	[Fact]
	public void Backpack_ASecondDropWithinTheShrinkShowsInHandTheColourItPlaces()
	{
		Play.Level();
		foreach (MoebColor c in new[] { MoebColor.red, MoebColor.green, MoebColor.blue, MoebColor.yellow }) Play.Tile(1).AddCubeTop(c);
		// After red and green are picked and green is dropped, a second S within the shrink shows
		// red in the hand's last child. The following 60 frames then place it with place_red.
		Play.Run("frames 30", "press Fire2", "frames 40", "press Fire2", "frames 40", "press s", "frames 18", "press s");
		Transform brazo = Play.Cp.brazo.transform;
		Assert.Equal(MoebColor.red, ((ColorCube)brazo.GetChild(brazo.childCount - 1).GetComponent(typeof(ColorCube))).getColor());
		Assert.Contains("sound place_red", Play.Run("frames 60"));
	}

	[Fact]
	public void NewRandomCubesComeOnlyWhereThePuzzleAsksForThem()
	{
		Play.Start(3);
		// With a one-second interval and generarCubosRandom false, 60 frames create no ColorCube
		// at all. Once it is set true, 50 frames yield more than 10.
		Play.Pi.tiempoGeneracionRandom = 1;
		Play.Pi.generarCubosRandom = false;
		Play.Run("frames 60");
		Assert.Empty(Object.FindObjectsOfType(typeof(ColorCube)));
		Play.Pi.generarCubosRandom = true;
		Play.Run("frames 50");
		Assert.True(Object.FindObjectsOfType(typeof(ColorCube)).Length > 10);
	}

	[Fact]
	public void BackpackHudShowsTheIconsTopOneGrowingOnPushAndShrinkingOnPop()
	{
		Play.Level();
		Play.Bag.Push(MoebColor.red);
		Play.Run("frames 30");
		Play.Bag.Push(MoebColor.yellow);
		// Five frames after yellow is pushed, it is drawn before red and narrower than 46. 25
		// frames later its width is 51 to 54. After the pop it shrinks below 46 within 10 frames
		// and is gone within 40, leaving one cube.
		string growing = Play.Run("frames 5", "show");
		Assert.Contains("texture yellow at (", growing);
		Assert.Contains("texture red at (", growing);
		Assert.True(growing.IndexOf("texture yellow at (") < growing.IndexOf("texture red at ("));
		Assert.InRange(Play.Width(growing, "yellow"), 1, 45);
		Assert.InRange(Play.Width(Play.Run("frames 25", "show"), "yellow"), 51, 54);
		Play.Bag.Pop();
		Assert.InRange(Play.Width(Play.Run("frames 10", "show"), "yellow"), 1, 45);
		Assert.DoesNotContain("texture yellow", Play.Run("frames 30", "show"));
		Assert.Equal(1, Play.Bag.Size());
	}

	[Fact]
	public void LevelCameraOrbitsAndZoomsWithinBounds()
	{
		Play.Level();
		Transform cam = GameObject.Find("Camera").transform;
		// The third mouse value in either direction pins the distance at 1.3 and at 40, the same
		// limits the hub camera uses.
		Play.Run("mouse 0 0 100", "frames 1");
		Assert.Equal(1.3f, Vector3.Distance(cam.position, Play.Cp.transform.position), 2);
		Play.Run("mouse 0 0 -100", "frames 1");
		Assert.Equal(40f, Vector3.Distance(cam.position, Play.Cp.transform.position), 2);
		Vector3 before = cam.forward;
		Play.Run("mouse 10 0 0", "frames 1");
		Assert.True(Vector3.Dot(before, cam.forward) < 0.95f);
	}

	[Fact]
	public void WinOrGiveUpPlaysItsAnimationThenFadesBackToTheHub()
	{
		// Win is read from won. Within 100 frames the win text and victory animation print, but
		// scene 2 loads only in the next 120 frames.
		RecordingPuzzle pi = Play.Level();
		pi.won = true;
		string won = Play.Run("frames 100");
		Assert.Contains("you win!", won);
		Assert.Contains("anim model victory", won);
		Assert.DoesNotContain("scene 2", won);
		Assert.Contains("scene 2 hub", Play.Run("frames 120"));

		Play.Level();
		// Backspace gives up, playing defeat and defeatBreath. fade_in is set by frame 160 and the
		// hub loads by frame 220.
		string lost = Play.Run("press backspace", "frames 100");
		Assert.Contains("you lose!", lost);
		Assert.Contains("anim model defeat", lost);
		Assert.Contains("anim model defeatBreath", lost);
		Play.Run("frames 60");
		Assert.True(Play.Find<NextLevelSelection>().fade_in);
		Assert.Contains("scene 2 hub", Play.Run("frames 60"));
	}

	[Fact]
	public void AnRpcColourShowsTheHeldCubeHalfSeeThrough()
	{
		Play.Level();
		// FesCoses 2 shows the held cube with blue's blue channel at alpha 0.7. After FesCoses -1,
		// its red and green match one of the four colours.
		Play.Run("send Prota FesCoses 2");
		Material held = Play.Cp.cubo.renderer.material;
		Assert.True(Play.Cp.cubo.renderer.enabled);
		Assert.Equal(0.7f, held.color.a, 3);
		Assert.Equal(ColorCube.GetColor(MoebColor.blue).b, held.color.b, 3);
		Play.Run("send Prota FesCoses -1");
		Assert.Contains(new[] { MoebColor.red, MoebColor.green, MoebColor.blue, MoebColor.yellow },
			c => Mathf.Abs(ColorCube.GetColor(c).r - held.color.r) < 1e-3f && Mathf.Abs(ColorCube.GetColor(c).g - held.color.g) < 1e-3f);
	}
}
