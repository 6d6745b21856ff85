/*
 * Builds each puzzle kind the way the hub does, with Play.Puzzle opening the door numbered kind
 * plus one. It then checks the generated settings, the HUD text, and the win and lose rules. Sets
 * are placed with Play.Set, and some counters and timers are written directly so a boundary is
 * reached within a few frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The puzzle kinds, each built as its door builds it.
public class PuzzleTests
{
	/// <summary>
	/// Counts every live ColorCube in the scene whose colour matches.
	/// </summary>
	static int Cubes(MoebColor c) { return Object.FindObjectsOfType(typeof(ColorCube)).Count(o => ((ColorCube)o).getColor() == c); }

	[Fact]
	public void ElimPiezasScattersASolvableSetAndIsWonWhenAllAreCleared()
	{
		PuzzleInfoElimPiezas pi = Assert.IsType<PuzzleInfoElimPiezas>(Play.Puzzle(TipoPuzzle.ElimPiezas));
		Assert.InRange(pi.npiezasTotal, 2 * 3 + 4, 3 * 3 + 16);
		Assert.Contains("label \"" + pi.npiezasActual + " / " + pi.npiezasTotal + "\"", Play.Run("show"));
		Assert.DoesNotContain("you win!", Play.Run("frames 30"));
		// Emptying every tile from the bottom brings the label to 0 of the total, and the win
		// follows one frame later.
		foreach (tileCube t in Play.Find<CreateMoeb>().cubes.Select(c => (tileCube)c.GetComponent(typeof(tileCube))))
			while (t.cubeStack.Count > 0) t.removeAt(t.getBotIndex(), 0, true);
		Assert.Contains("label \"0 / " + pi.npiezasTotal + "\"", Play.Run("frames 30", "show"));
		Assert.Contains("you win!", Play.Run("frames 1"));
	}

	[Fact]
	public void ElimPiezas_FinalConfigurationGivesEveryColourAtLeastAGroup()
	{
		PuzzleInfoElimPiezas pi = (PuzzleInfoElimPiezas)Play.Puzzle(TipoPuzzle.ElimPiezas);
		// Every cube is destroyed and a frame is run so CrearConfigFinal(3, 7) and
		// ModificarConfigFinal start from an empty ring.
		foreach (Object o in Object.FindObjectsOfType(typeof(ColorCube))) Object.Destroy(((Component)o).gameObject);
		Play.Run("frames 1");
		pi.CrearConfigFinal(3, 7);
		pi.ModificarConfigFinal();
		MoebColor[] colours = { MoebColor.red, MoebColor.green, MoebColor.blue, MoebColor.yellow };
		Assert.Equal(16, colours.Sum(Cubes));
		// Any colour that appears must have at least three cubes, so each colour present can form
		// a group.
		Assert.All(colours.Where(c => Cubes(c) > 0), c => Assert.True(Cubes(c) >= 3));
		Assert.All(colours.Where(c => !pi.coloresDisponibles[(int)c]), c => Assert.Equal(0, Cubes(c)));
	}

	[Fact]
	public void AlcanzarLugaresPointsBobShrinkAwayWhenTouchedAndAreCounted()
	{
		PuzzleInfoAlcanzarLugares pi = Assert.IsType<PuzzleInfoAlcanzarLugares>(Play.Puzzle(TipoPuzzle.AlcanzarLugares));
		GameObject[] points = GameObject.FindGameObjectsWithTag("puntos_alcanzar");
		Assert.Equal(pi.npuntos, points.Length);
		Assert.Contains("guitext NextPuzzle \"Left: " + pi.npuntos + "\"", Play.Run("frames 1", "show"));
		Vector3[] at = points.Select(p => p.transform.position).ToArray();
		Play.Run("frames 20");
		// At least one untouched point has moved more than 0.05 within 20 frames, which shows the
		// bobbing.
		Assert.Contains(Enumerable.Range(0, points.Length), i => !points[i].GetComponent<PuntoAlcanzar>().destroy && Vector3.Distance(at[i], points[i].transform.position) > 0.05f);
		Transform prota = GameObject.Find("Prota").transform;
		// Moving every point onto the player triggers them all. After 60 frames they are below
		// half scale and the win is still pending; 60 more frames destroy them and print both end
		// messages.
		foreach (GameObject p in points) p.transform.position = prota.position;
		Play.Run("frames 60");
		Assert.All(points, p => Assert.True(p.transform.localScale.x < 0.5f));
		Assert.DoesNotContain("you win!", Play.Run("frames 1"));
		string end = Play.Run("frames 60", "show");
		Assert.All(points, p => Assert.True(p == null));
		Assert.Contains("Congratulations, level complete!!", end);
		Assert.Contains("you win!", end);
	}

	[Fact]
	public void ObjetivosCountsSetsOfTheTargetColourAndFailsEverySevenSeconds()
	{
		PuzzleInfoObjetivos pi = Assert.IsType<PuzzleInfoObjetivos>(Play.Puzzle(TipoPuzzle.Objetivos));
		// 160 frames pass first because sets cleared in the first seconds are not counted, as a
		// later test shows.
		Play.Run("frames 160");
		int done = pi.ObjetivosLogrados;
		MoebColor target = pi.objetivoActual;
		Assert.Contains("label \"" + target + ": " + done + " / 10\"", Play.Run("show"));
		MoebColor other = Enumerable.Range(0, 4).Select(i => (MoebColor)i).First(c => c != target && pi.coloresDisponibles[(int)c]);
		// A set of another available colour leaves ObjetivosLogrados unchanged. A target-colour
		// set adds one, and the timer, forced to 5, reads under 1.3 sixty frames later.
		Play.Set(10, other);
		Play.Run("frames 60");
		Assert.Equal(done, pi.ObjetivosLogrados);
		Play.Set(20, target);
		pi.tiempoGastadoParaCumplirObjetivo = 5;
		Play.Run("frames 60");
		Assert.Equal(done + 1, pi.ObjetivosLogrados);
		Assert.True(pi.tiempoGastadoParaCumplirObjetivo < 1.3f);
		int failed = pi.ObjetivosFallados;
		Play.Run("frames 350");
		Assert.Equal(failed + 1, pi.ObjetivosFallados);
		// With nine failures recorded, one frame does not lose. Pushing the timer to 6.99 makes
		// the next timeout the tenth, which loses within two frames.
		pi.ObjetivosFallados = 9;
		Assert.DoesNotContain("you lose!", Play.Run("frames 1"));
		pi.tiempoGastadoParaCumplirObjetivo = 6.99f;
		Assert.Contains("you lose!", Play.Run("frames 2"));
	}

	[Fact]
	public void Objetivos_TheTenthSetWins()
	{
		PuzzleInfoObjetivos pi = (PuzzleInfoObjetivos)Play.Puzzle(TipoPuzzle.Objetivos);
		Play.Run("frames 160");
		// Nine goals plus one target-colour set makes ten, which wins.
		pi.ObjetivosLogrados = 9;
		Assert.DoesNotContain("you win!", Play.Run("frames 1"));
		Play.Set(15, pi.objetivoActual);
		Assert.Contains("you win!", Play.Run("frames 60"));
	}

	[Fact]
	public void Objetivos_SetsClearedInTheFirstSecondsDoNotCount()
	{
		PuzzleInfoObjetivos pi = (PuzzleInfoObjetivos)Play.Puzzle(TipoPuzzle.Objetivos);
		Play.Run("frames 10");
		// This target set is placed at frame 10 and cleared within the next 200 frames, yet the
		// count stays at 0.
		Play.Set(10, pi.objetivoActual);
		Play.Run("frames 200");
		Assert.Equal(0, pi.ObjetivosLogrados);
	}

	[Fact]
	public void PuntosEnSegundosScoresDoublesQuickSetsAndWinsOrRunsOutOfTime()
	{
		PuzzleInfoPuntosEnSegundos pi = Assert.IsType<PuzzleInfoPuntosEnSegundos>(Play.Puzzle(TipoPuzzle.PuntosEnSegundos));
		Assert.InRange(pi.puntosAlcanzar, 20, 59);
		Assert.InRange(pi.segundosParaAlcanzar, pi.puntosAlcanzar, pi.puntosAlcanzar + 20);
		string shown = Play.Run("frames 250", "show");
		// The time left is the limit minus 5.02, truncated, so a limit of 40 shows 34.
		Assert.Contains("guitext NextPuzzle \"Score: 0/" + pi.puntosAlcanzar + "\\nTime left: " + (int)(pi.segundosParaAlcanzar - 5.02f), shown);
		// A red set scores 3. A blue set soon after scores 6, double. After 110 more frames a
		// green set scores only 3, giving 12.
		Play.Set(10, MoebColor.red);
		Play.Run("frames 40");
		Assert.Equal(3, pi.puntosActuales);
		Play.Set(20, MoebColor.blue);
		Play.Run("frames 40");
		Assert.Equal(3 + 6, pi.puntosActuales);
		Play.Run("frames 110");
		Play.Set(30, MoebColor.green);
		Play.Run("frames 40");
		Assert.Equal(9 + 3, pi.puntosActuales);
		Assert.DoesNotContain("you win!", Play.Run("frames 1"));
		// Lowering puzzlesAlcanzar to exactly the current 12 wins on the next frame, so equal is
		// enough.
		pi.puntosAlcanzar = 12;
		Assert.Contains("you win!", Play.Run("frames 1"));
	}

	[Fact]
	public void PuntosEnSegundos_PointsBeforeFourSecondsAreDroppedAndTimeUpLoses()
	{
		PuzzleInfoPuntosEnSegundos pi = (PuzzleInfoPuntosEnSegundos)Play.Puzzle(TipoPuzzle.PuntosEnSegundos);
		// This set is cleared before four seconds have passed, so its points are dropped and the
		// score stays 0.
		Play.Set(10, MoebColor.red);
		Play.Run("frames 60");
		Assert.Equal(0, pi.puntosActuales);
		// The clock moves after the check: the frame after it reaches the limit is lost.
		pi.segundosActuales = pi.segundosParaAlcanzar - 0.03f;
		Assert.DoesNotContain("you lose!", Play.Run("frames 2"));
		Assert.Contains("you lose!", Play.Run("frames 1"));
	}

	static int FontSize(string shown, string text)
	{
		// Finds the first NextPuzzle GUI text line showing exactly that text and parses the number
		// after " size ".
		string line = shown.Split('\n').First(l => l.StartsWith("guitext NextPuzzle \"" + text + "\""));
		return int.Parse(line.Split(new[] { " size " }, System.StringSplitOptions.None)[1].Split(' ')[0]);
	}

	[Fact]
	public void ConseguirComboShowsTheShrinkingComboAndWinsAtThree()
	{
		PuzzleInfoConseguirCombo pi = Assert.IsType<PuzzleInfoConseguirCombo>(Play.Puzzle(TipoPuzzle.ConseguirCombo));
		Assert.Equal(TipoPuzzle.ConseguirCombo, pi.tipo);
		Play.Run("frames 160");
		Play.Set(5, MoebColor.red);
		Play.Run("frames 40");
		Assert.Equal(1, pi.numComboAlcanzarActual);
		// After the first set, x1 appears. Its font size falls by 6 to 10 within 10 frames, and
		// the text is gone 100 frames later.
		int size = FontSize(Play.Run("frames 1", "show"), "x1");
		Assert.InRange(FontSize(Play.Run("frames 10", "show"), "x1"), size - 10, size - 6);
		Assert.DoesNotContain("\"x1\"", Play.Run("frames 100", "show"));
		// A blue set after x1 has gone leaves the combo at 1. A green set next raises it to 2, and
		// a red set then wins at three.
		Play.Set(15, MoebColor.blue);
		Play.Run("frames 40");
		Assert.Equal(1, pi.numComboAlcanzarActual);
		Play.Set(25, MoebColor.green);
		Play.Run("frames 40");
		Assert.Equal(2, pi.numComboAlcanzarActual);
		Assert.DoesNotContain("you win!", Play.Run("frames 1"));
		Play.Set(35, MoebColor.red);
		Assert.Contains("you win!", Play.Run("frames 40"));
	}
}
