/*
 * Builds the puzzle for the next level from a type and difficulty. CreateNextPuzzle dispatches on
 * the type to one builder. Each builder copies the prefabs out of the current NextPuzzle info,
 * replaces that info with a type-specific object, and copies the prefabs back along with a random
 * set of enabled colours. For five of the six types, it then sets the type and 50 tiles and calls
 * Construir.
 */
using UnityEngine; 
[System.Serializable]
public class tuneNextLevel : MonoBehaviour
{
	public GameObject palc_pref;
	public GameObject [] moddisp;
	public GameObject canon_prefab;
	public GameObject boss_prefab;
	public GameObject tileprefab;
 	// tipo de puzzle, dificultad, tiles
	public virtual void CreateNextPuzzle(float difficulty, TipoPuzzle puzzleType)
	{
		if( puzzleType == TipoPuzzle.ElimPiezas) 
		{
			CreateElimPiezasPuzzle(difficulty);
		}
		else if( puzzleType == TipoPuzzle.PatronesMochila) 
		{
			CreatePatronesMochilaPuzzle(difficulty);
		}
		else if( puzzleType == TipoPuzzle.AlcanzarLugares)
		{
			CreateAlcanzarLugaresPuzzle(difficulty);
		}
		else if( puzzleType == TipoPuzzle.Objetivos)
		{
			CreateObjetivosPuzzle(difficulty);
		}
		else if( puzzleType == TipoPuzzle.PuntosEnSegundos)
		{
			CreatePuntosEnSegundosPuzzle(difficulty);
		}
		else if( puzzleType == TipoPuzzle.ConseguirCombo)
		{
			CreateConseguirComboPuzzle(difficulty);
		}
		((NextPuzzle)FindObjectOfType(typeof(NextPuzzle))).pi.dificultad = (int)difficulty;
		GameObject nextPuzzleText = GameObject.Find("NextPuzzle");
		 nextPuzzleText.guiText.text = string.Empty;
	}
	
	/// <summary>
	/// Must run before np.pi is replaced, or the prefabs held by the old info object would not
	/// reach the new one.
	/// </summary>
	public virtual void StorePuzzleElements(NextPuzzle np)
	{
		palc_pref = np.pi.prefabPuntoAlcanzar;
		moddisp =  np.pi.modelosDisponibles;
		canon_prefab = np.pi.canon_prefab;
		boss_prefab = np.pi.boss_prefab;
		tileprefab = np.pi.tile_prefab;
	}
	public virtual void LoadPuzzleElements(NextPuzzle np)
	{
		np.pi.modelosDisponibles = moddisp;
		np.pi.prefabPuntoAlcanzar = palc_pref;
		np.pi.canon_prefab = canon_prefab;
		np.pi.boss_prefab = boss_prefab;
		np.pi.tile_prefab = tileprefab;
		
		/*De momento vaya palo, voy a tribucir hacs a cole materials con mis tiles para usar el rojo y azul
		 * y el otro grupito no voy a ver si puedo apanyármelas*/
		np.pi.coloresDisponibles[0]= true;
		np.pi.coloresDisponibles[1]= true;
		// Colours 0 and 1 are always enabled above. Colour 2 is enabled with about 70% probability
		// and colour 3 with 50%, each drawn independently.
		if(Random.Range(0f,1)>0.3f)	np.pi.coloresDisponibles[2]= true;
		if(Random.Range(0f,1)>0.5f)	np.pi.coloresDisponibles[3] = true;


	}
	public virtual void CreateElimPiezasPuzzle( float difficulty)
	{
		NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle));
		StorePuzzleElements(np);
		
		// The new instance replaces the old one, so only what LoadPuzzleElements and the following
		// lines set reaches it.
		np.pi = new PuzzleInfoElimPiezas();
		LoadPuzzleElements(np);
		np.pi.tipo = TipoPuzzle.ElimPiezas;
	

		np.pi.ntiles = 50;
		
		// Construir runs last, after the type, tile count and prefabs are in place.
		np.pi.Construir();
	}
	public virtual void CreatePatronesMochilaPuzzle( float difficulty)
	{
		NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle)); 
		
		StorePuzzleElements(np);

		np.pi = new PuzzleInfoPatronesMochila();
		LoadPuzzleElements(np);
		
		np.pi.tipo = TipoPuzzle.PatronesMochila;
		np.pi.ntiles = 50;
		
		
		np.pi.Construir();


	}
	public virtual void CreateAlcanzarLugaresPuzzle( float difficulty)
	{
		NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle)); 
		
		StorePuzzleElements(np);
		
		np.pi = new PuzzleInfoAlcanzarLugares();
		LoadPuzzleElements(np);
		
		np.pi.tipo = TipoPuzzle.AlcanzarLugares;
		np.pi.ntiles = 50;
		
		np.pi.Construir();

	}
	public virtual void CreateObjetivosPuzzle( float difficulty)
	{
		NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle));
		
		StorePuzzleElements(np);
		
		np.pi = new PuzzleInfoObjetivos();
		// This builder stops after restoring the prefabs: it sets neither tipo nor ntiles and does
		// not call Construir.
		LoadPuzzleElements(np);

	}
	public virtual void CreatePuntosEnSegundosPuzzle( float difficulty)
	{
		NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle));
		StorePuzzleElements(np);
		
		np.pi = new PuzzleInfoPuntosEnSegundos();
		LoadPuzzleElements(np);
		
		np.pi.tipo = TipoPuzzle.PuntosEnSegundos;
		np.pi.ntiles = 50;


		np.pi.Construir();
	}
	public virtual void CreateConseguirComboPuzzle( float difficulty)
	{
		NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle));
		
		StorePuzzleElements(np);
		
		np.pi = new PuzzleInfoConseguirCombo();
		LoadPuzzleElements(np);

		np.pi.tipo = TipoPuzzle.ConseguirCombo;
		np.pi.ntiles = 50;
		
		np.pi.Construir();

	}
}
