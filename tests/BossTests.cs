/*
 * Runs the boss puzzle through the Play helper. Each test builds the PatronesMochila puzzle,
 * usually on a ring with every stack removed, then sets the player's ring position or the boss's
 * timers directly and runs frames. It checks the log text that Play.Run returns and the objects
 * the scene still holds. The helpers find a cannon's tile by the nearest ring cube, read where the
 * boss's last throw lies, and make a visit that goes ten tiles away and back so the cannon meets
 * the player anew.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The boss puzzle (PatronesMochila): throws, cannons, bullets, the boss's lives.
public class BossTests
{
	static int Bullets() { return Object.FindObjectsOfType(typeof(CannonBullet)).Length; }

	// The ring tile the cannon stands beside.
	static int TileOf(Cannon c)
	{
		CreateMoeb cm = Play.Find<CreateMoeb>();
		// Orders ring indices by the distance from their cube to the cannon and takes the first;
		// OrderBy is stable, so a tie goes to the lower index.
		return Enumerable.Range(0, cm.ncubes).OrderBy(i => Vector3.Distance(cm.cubes[i].transform.position, c.transform.position)).First();
	}

	// The boss puzzle on an emptied ring, so the player can be set anywhere along it.
	static PuzzleInfoPatronesMochila Puzzle()
	{
		PuzzleInfoPatronesMochila pi = (PuzzleInfoPatronesMochila)Play.Puzzle(TipoPuzzle.PatronesMochila, 2);
		for (int i = 0; i < Play.Find<CreateMoeb>().ncubes; i++)
			while (Play.Tile(i).cubeStack.Count > 0) Play.Tile(i).removeAt(Play.Tile(i).getBotIndex(), 0, false);
		Play.Run("frames 1");
		return pi;
	}

	// Where the boss's last throw lands: the tile of each cube in flight.
	static int[] Landed()
	{
		int n = Play.Find<CreateMoeb>().ncubes;
		UnityScript.Lang.Array thrown = Play.Find<Boss>().cubestomove;
		// Cubes that compare equal to null are skipped. Each other cube maps to the first tile
		// whose stack holds it, and First throws if a thrown cube lies on no tile.
		return Enumerable.Range(0, thrown.Count).Where(k => (GameObject)thrown[k] != null)
			.Select(k => Enumerable.Range(0, n).First(i => Play.Tile(i).cubeStack.Contains(thrown[k]))).ToArray();
	}

	// The player brings the backpack to the cannon (leaving it first, so that it is met anew).
	static string Visit(Cannon c)
	{
		Play.Cp.pos_lin = TileOf(c) + 10.5f;
		Play.Run("frames 2");
		// After two frames ten tiles off, the player is put mid-tile beside the cannon; the log of
		// the next three frames is returned.
		Play.Cp.pos_lin = TileOf(c) + 0.5f;
		return Play.Run("frames 3");
	}

	[Fact]
	public void BossThrowsCannonsFireWithTheRightCubesAndEachHitCostsALifeToTheWin()
	{
		Assert.IsType<PuzzleInfoPatronesMochila>(Play.Pi);
		PuzzleInfoPatronesMochila pi = Puzzle();
		Boss boss = Play.Find<Boss>();
		Assert.Equal(4, boss.vida);
		Play.Cp.pos_lin = 10.5f;
		// With the player on tile 10, the test expects two to four cubes, all on one tile in
		// 13..15, three to five tiles ahead.
		boss.tiempoPonerpiezasActual = pi.tiempoLanzarCubos;
		Play.Run("frames 1");
		int[] landed = Landed();
		Assert.InRange(landed.Length, 2, 4);
		Assert.All(landed, t => Assert.InRange(t, 13, 15));
		Assert.Single(landed.Distinct());

		Cannon cannon = (Cannon)Object.FindObjectOfType(typeof(Cannon));
		// Two cubes of the cannon's colour are enough to fire: the bag ends empty and the bullet
		// carries that colour.
		Play.Bag.Push(cannon.cannonColor);
		Play.Bag.Push(cannon.cannonColor);
		Visit(cannon);
		Assert.Equal(0, Play.Bag.Size());
		Assert.Equal(cannon.cannonColor, Play.Find<CannonBullet>().color);
		Assert.Contains("anim boss(Clone) ouch", Play.Run("frames 60"));
		Assert.Equal(3, boss.vida);
		Assert.Equal(0, Bullets());

		// At one life the next hit is the last: vida reaches 0, the log holds "you win!" and the
		// boss's x scale drops by more than 0.3.
		boss.vida = 1;
		float size = boss.transform.localScale.x;
		Play.Bag.Push(cannon.cannonColor);
		Play.Bag.Push(cannon.cannonColor);
		Visit(cannon);
		string end = Play.Run("frames 60");
		Assert.Equal(0, boss.vida);
		Assert.Contains("you win!", end);
		Assert.True(boss.transform.localScale.x < size - 0.3f, "the beaten boss shrinks away");
	}

	[Fact]
	public void Boss_AThrowLandingOnTheLastTilePlusOneWrapsToTileZero()
	{
		PuzzleInfoPatronesMochila pi = Puzzle();
		int n = Play.Find<CreateMoeb>().ncubes;
		// From tile n-4, landings three to five ahead are n-1, n and n+1, which must wrap to n-1,
		// 0 and 1.
		Play.Cp.pos_lin = n - 4 + 0.5f;
		Play.Run("frames 2");
		System.Collections.Generic.List<int> tiles = new System.Collections.Generic.List<int>();
		for (int k = 0; k < 12; k++)
		{
			Play.Find<Boss>().tiempoPonerpiezasActual = pi.tiempoLanzarCubos;
			Assert.DoesNotContain("error", Play.Run("frames 1"));
			tiles.AddRange(Landed());
			foreach (int i in new[] { n - 1, 0, 1 })
				while (Play.Tile(i).cubeStack.Count > 0) Play.Tile(i).removeAt(Play.Tile(i).getBotIndex(), 0, false);
		}
		Assert.Contains(0, tiles);
		Assert.All(tiles, t => Assert.Contains(t, new[] { n - 1, 0, 1 }));
	}

	[Fact]
	public void Cannon_WithoutEnoughCubesOfItsColourStaysSilent()
	{
		Puzzle();
		Cannon cannon = (Cannon)Object.FindObjectOfType(typeof(Cannon));
		// Adds one modulo 4 to get another colour, e.g. 3 gives 0; one cube of the cannon's colour
		// then fails to fire and all three cubes stay in the bag.
		MoebColor other = (MoebColor)(((int)cannon.cannonColor + 1) % 4);
		Play.Bag.Push(cannon.cannonColor);
		Play.Bag.Push(other);
		Play.Bag.Push(other);
		Visit(cannon);
		Assert.Equal(0, Bullets());
		Assert.Equal(3, Play.Bag.Size());
	}

	[Fact]
	public void Boss_EatsAStackGrownPastFive()
	{
		Puzzle();
		tileCube tile = Play.Tile(20);
		// Seven alternating cubes on tile 20 leave a stack of 5 after two frames, with the other 2
		// waiting in cubosacomer; the first of them compares equal to null once destroyed.
		for (int i = 0; i < 7; i++) tile.AddCubeTop((MoebColor)(i % 2));
		Play.Run("frames 2");
		Assert.Equal(5, tile.getNumCubsTop());
		Boss boss = Play.Find<Boss>();
		Assert.Equal(2, boss.cubosacomer.Count);
		GameObject eaten = (GameObject)boss.cubosacomer[0];
		Play.Run("frames 200");
		Assert.True(eaten == null);
	}
}
