/*
 * Checks the level scene's ring of 50 tiles and its stack clearing. Play.Level installs a
 * RecordingPuzzle, so each set the game reports is captured as a count and a colour. The tile
 * stacks are then read to see exactly which cubes were removed and which stayed.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void RingIsTwistedAndPlacesThePlayerOnBothFaces()
	{
		Play.Start(3);
		CreateMoeb cm = Play.Find<CreateMoeb>();
		Assert.Equal(50, cm.ncubes);
		for (int i = 0; i < cm.ncubes; i++) Assert.NotNull(GameObject.Find("moebcube_" + i));
		// Tiles 0 and 25 are half the ring's indices apart, so their midpoint must match
		// centroPuzzle within 0.001.
		Vector3 centre = (cm.cubes[0].transform.position + cm.cubes[25].transform.position) / 2;
		Assert.True(Vector3.Distance(centre, Play.Pi.centroPuzzle) < 1e-3f);
		// The strip turns half a turn over the ring: the last tile's up is nearly the first's reversed.
		Assert.True(Vector3.Dot(cm.cubes[0].transform.up, cm.cubes[49].transform.up) < -0.95f);
		// GetPosProta(0.5) lands on tile 0's centre, so pos_lin advances one unit per tile. 10.5
		// is oriented like tile 10, while 60.5, one lap of 50 further on, has its up reversed.
		Assert.True(Vector3.Distance(cm.GetPosProta(0.5f), cm.cubes[0].transform.position) < 1e-3f);
		Vector3 upFront = cm.GetRotProta(10.5f) * Vector3.up, upBack = cm.GetRotProta(60.5f) * Vector3.up;
		Assert.True(Vector3.Dot(upFront, cm.cubes[10].transform.up) > 0.99f);
		Assert.True(Vector3.Dot(upFront, upBack) < -0.99f);
		Play.Run("frames 5");
		Transform prota = GameObject.Find("Prota").transform;
		// After 5 frames the player rests 0.1 along its own up from GetPosProta(0), within 0.05.
		Assert.True(Vector3.Distance(prota.position, cm.GetPosProta(0) + prota.up * 0.1f) < 0.05f);
		Assert.Contains("quit", Play.Run("press escape"));
	}

	[Fact]
	public void AStackOfThreeOfOneColourClears()
	{
		RecordingPuzzle pi = Play.Level();
		tileCube tile = Play.Tile(20);
		// Three blue cubes on tile 20 form one set. The puzzle is told "3 blue", a clear sound
		// plays, and the cube objects are destroyed only within a further 30 frames after the
		// stack is already empty.
		GameObject[] cubes = { tile.AddCubeTop(MoebColor.blue), tile.AddCubeTop(MoebColor.blue), tile.AddCubeTop(MoebColor.blue) };
		string printed = Play.Run("frames 40");
		Assert.Equal(0, tile.cubeStack.Count);
		Assert.Equal(new[] { "3 blue" }, pi.sets);
		Assert.Contains("sound clear_blue", printed);
		Assert.Equal(9300, ColocaProta.score);
		Play.Run("frames 30");
		Assert.All(cubes, c => Assert.True(c == null));
	}

	[Fact]
	public void Clearing_AMidStackRunTellsThePuzzleAndKeepsTheCubeAbove()
	{
		RecordingPuzzle pi = Play.Level();
		tileCube tile = Play.Tile(20);
		// Bottom to top the stack is red, red, red, blue. The three reds clear and the blue is
		// left as the only cube, at height 0.
		foreach (MoebColor c in new[] { MoebColor.red, MoebColor.red, MoebColor.red, MoebColor.blue }) tile.AddCubeTop(c);
		Play.Run("frames 60");
		Assert.Equal(new[] { "3 red" }, pi.sets);
		Assert.Equal(1, tile.cubeStack.Count);
		Assert.Equal(MoebColor.blue, tile.getColorAt(0));
	}

	[Fact]
	public void Clearing_ARowRunEndingTheSecondPassTakesItsOwnCubesAndTellsThePuzzle()
	{
		RecordingPuzzle pi = Play.Level();
		// The second pass reads the tiles' tops (height 0) after the first pass's bottoms (-1).
		for (int i = 47; i < 50; i++) Play.Tile(i).AddCubeTop(MoebColor.red);
		Play.Tile(46).AddCubeBot(MoebColor.blue);
		Play.Tile(47).AddCubeBot(MoebColor.blue);
		Play.Run("frames 60");
		Assert.Equal(new[] { "3 red" }, pi.sets);
		for (int i = 47; i < 50; i++) Assert.Equal(0, Play.Tile(i).getNumCubsTop());
		Assert.Equal(MoebColor.blue, Play.Tile(46).getColorAt(-1));
		Assert.Equal(MoebColor.blue, Play.Tile(47).getColorAt(-1));
	}

	[Fact]
	public void Clearing_ARowRunInTheMiddleTakesOnlyItsOwnCubes()
	{
		RecordingPuzzle pi = Play.Level();
		// Red bottoms on tiles 10, 11 and 12 make a row of three. Blue on tile 13 touches that
		// row, while tiles 20 and 30 stand apart; all three blues must survive while only the reds
		// go.
		for (int i = 10; i < 13; i++) Play.Tile(i).AddCubeBot(MoebColor.red);
		int[] others = { 13, 20, 30 };
		foreach (int i in others) Play.Tile(i).AddCubeBot(MoebColor.blue);
		Play.Run("frames 60");
		Assert.Equal(new[] { "3 red" }, pi.sets);
		for (int i = 10; i < 13; i++) Assert.Equal(0, Play.Tile(i).getNumCubsBot());
		foreach (int i in others) Assert.Equal(MoebColor.blue, Play.Tile(i).getColorAt(-1));
	}
}
