/*
 * Runs the title scene and checks its background ring. It counts cubes at the start and after the
 * scene's own timed seeding, checks that settled stacks hold no three same-coloured cubes in a
 * row, and follows the runner and its marker around the tiles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The title's backdrop (scene 1): the seeded ring and the auto-runner.
public class TitleTests
{
	static int Cubes() { return Object.FindObjectsOfType(typeof(ColorCube)).Length; }

	[Fact]
	public void TitleRingSeedsCubesAtStartAndEveryFiveSecondsAndRunsClear()
	{
		Play.Start(1);
		// The first frame already plays a clear sound and leaves more than 40 cubes. Between
		// frames 245 and 255, more than 20 cubes are added.
		Assert.Contains("sound clear_", Play.Run("frames 1"));
		Assert.True(Cubes() > 40);
		Play.Run("frames 244");
		int before = Cubes();
		Play.Run("frames 10");
		Assert.True(Cubes() > before + 20);
		// No stack keeps a run of three of one colour once the cubes have settled.
		Play.Run("frames 60");
		for (int i = 0; i < 50; i++)
		{
			tileCube t = Play.Tile(i);
			// h starts at -zeroIndex and stops two below the top count, so h, h+1 and h+2 are all
			// readable heights. Triples of (MoebColor)(-1) are not counted.
			for (int h = -t.zeroIndex; h + 2 < t.getNumCubsTop(); h++)
				Assert.False(t.getColorAt(h) == t.getColorAt(h + 1) && t.getColorAt(h + 1) == t.getColorAt(h + 2) && t.getColorAt(h) != (MoebColor)(-1));
		}
	}

	[Fact]
	public void RunnerGoesRoundTheRingWithItsMarkerFloatingAboveTheStacks()
	{
		Play.Start(1);
		CreateMoeb cm = Play.Find<CreateMoeb>();
		Transform runner = GameObject.Find("Runner").transform, marker = GameObject.Find("marker").transform;
		Assert.Contains("anim model correr", Play.Run("frames 100"));
		int tile = System.Array.FindIndex(cm.cubes, c => c.transform.position == marker.position);
		Assert.InRange(tile, 15, 25);
		tileCube tc = Play.Tile(tile);
		// The allowed height is the taller stack, at least 3, plus 2, times 0.4, plus 0.7. For
		// example, 4 on top gives 6 * 0.4 + 0.7 = 3.1.
		int stack = Mathf.Max(Mathf.Max(tc.getNumCubsTop(), tc.getNumCubsBot()), 3) + 2;
		float height = Vector3.Dot(runner.position - marker.position, runner.up);
		Assert.InRange(height, 2f, stack * 0.4f + 0.7f);
		Play.Run("frames 50");
		Assert.NotEqual(tile, System.Array.FindIndex(cm.cubes, c => c.transform.position == marker.position));
	}
}
