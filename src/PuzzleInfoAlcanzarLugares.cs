/*
 * Rules for a puzzle won by reaching every target point placed around the ring. CreateInitialCubes
 * sets up the level in order: starting cubes, the number of points, their placement above or below
 * random tiles, turning them to the center, and taking the NextPuzzle GUIText as a counter. Each
 * PuntoAlcanzar reports through PuntoAlcanzado, LogicaExtraPorFrame shows how many remain, and Win
 * succeeds once every flag is set.
 */
using System;
using UnityEngine;

public class PuzzleInfoAlcanzarLugares : PuzzleInfo {
	public bool npuntosRandom = true;
	public int npuntos = 0;
	public bool puntosRandom = true;
	public Vector3[] puntosTriggers;
	public int[] prefabsAColocar = new int[0];
	public bool[] puntosAlcanzados;
	
	public GUIText guiText;
	
	public int alturaMin = 0;
	public int alturaMax;
	
	public virtual void CalculaNPuntosRandom(){
		// Starts from the difficulty and adds an offset from -(n-1) to 2n-1, giving 1 to 3n-1
		// points; difficulty 2 gives 1 to 5.
		npuntos = dificultad;
		if(npuntos > 1)
			npuntos += UnityEngine.Random.Range(-(npuntos-1),npuntos*2);
	}
	
	public virtual void GeneraPuntos(){
		puntosAlcanzados = new bool[npuntos];
		// Model choices are kept when the array is already long enough, so new points reuse them.
		if(prefabsAColocar.Length < npuntos){
			prefabsAColocar = new int[npuntos];
			
			for(int i = 0; i<npuntos; i++){
				prefabsAColocar[i] = UnityEngine.Random.Range(0,modelosDisponibles.Length);
				puntosAlcanzados[i] = false;
			}
		}
		
		for(int i = 0; i<npuntos; i++){
			int randWidth = UnityEngine.Random.Range(0,ntiles);
			
			// Tiles are found by the moebcube_ names CreateMoeb gives them, so the ring must
			// already exist.
			GameObject atile = GameObject.Find("moebcube_" + randWidth);
			bool isInFront = UnityEngine.Random.Range(0f,1f) > 0.5f;
			tileCube tile = (tileCube)atile.GetComponent(typeof(tileCube));
			int alt;
			if(isInFront)
				alt = tile.getNumCubsTop();
			else alt = tile.getNumCubsBot();
			// The point lies past the cubes stacked on the chosen side plus 1 to 2*dificultad-1
			// extra units; the front side is reached by negating the vector.
			Vector3 destVec = (atile.transform.up*alt*tile.cubeHeigth) + (atile.transform.up*(UnityEngine.Random.Range(1,dificultad*2)));
			if(isInFront)
				destVec = -destVec;
			
			
			Vector3 pos = (atile.transform.position + destVec);
			
			GameObject puntoAlcanzar = (GameObject)UnityEngine.Object.Instantiate(prefabPuntoAlcanzar,pos,Quaternion.identity);
			((PuntoAlcanzar)puntoAlcanzar.GetComponent(typeof(PuntoAlcanzar))).npalcanzar = i;
			GameObject pmodel = (GameObject)UnityEngine.Object.Instantiate(modelosDisponibles[prefabsAColocar[i]],pos,Quaternion.identity);
			pmodel.transform.parent = puntoAlcanzar.transform;
		}
	}
	
	public virtual void OrientarPuntos(){
		GameObject[] clones = GameObject.FindGameObjectsWithTag("puntos_alcanzar");
		
		foreach(GameObject punto in clones){
			// Depends on centroPuzzle, which CreateMoeb.Awake computes.
			punto.transform.LookAt(centroPuzzle);
		}
	}
	
	
	public override void Construir(){
		
	}
	
	//crear los cubos iniciales
	public override void CreateInitialCubes(){
		// Cubes are generated before points are placed, since GeneraPuntos reads the stacked cube
		// counts on each tile.
		tileList tl = (tileList)UnityEngine.Object.FindObjectOfType(typeof(tileList));
		
		if(bloquesInicialesRandom){
			for(int i = 0; i < dificultad; i++)
				tl.generaCubes(this.coloresDisponibles);
		}
		
		if(npuntosRandom)
			CalculaNPuntosRandom();
		
		if(puntosRandom)
			GeneraPuntos();
		
		OrientarPuntos();
		
		GameObject go = GameObject.Find("NextPuzzle");
		guiText = go.guiText;
		guiText.alignment = TextAlignment.Right;
		guiText.anchor = TextAnchor.UpperRight;
		// GUIText is placed in viewport coordinates, so 0.99 puts the counter at the top-right
		// corner.
		go.transform.position = new Vector3(0.99f,0.99f,0);
	}
	
	public override void LogicaExtraPorFrame(float dTime){
		int left = 0;
		for(int i = 0; i < npuntos; i++){
			if(!puntosAlcanzados[i])
				left++;
		}
		
		// Once none is left, Win has put its text there this frame.
		if(left > 0)
			guiText.text = "Left: " + left;
	}
	
	//Situaciones de victoria o derrota
	public override void EliminarCubo(MoebColor col){
		
	}
	
	public override void EliminarConjunto(int num, MoebColor col){
		
	}
	
	public override bool Win(){
		 base.Win();
		 int i;
		// Returns false at the first unreached point; with zero points it wins at once.
		for(i = 0; i < npuntos; i++){
			if(!puntosAlcanzados[i]){
				return false;
			}
		}
		
		GUIText guiText = ((GUIText)GameObject.Find("NextPuzzle").GetComponent(typeof(GUIText)));
		guiText.text = "Congratulations, level complete!!\nPress a key to return home";
		
		return true;
	}
	
	public override bool Loose(){
		return false;
	}
	
	public override void ShowStartMessage(){
		
	}
	
	public override void ShowLostMessage(){
		
	}
	
	public override void Restart(){
		base.Restart();
		
		GameObject[] clones = GameObject.FindGameObjectsWithTag("puntos_alcanzar");
		
		for( int i = 0; i < clones.Length; i++){
			UnityEngine.Object.Destroy(clones[i]);
		}
		
		// Rebuilds the points at the stored puntosTriggers positions with the same model choices
		// and clears their reached flags.
		for(int i = 0; i < npuntos; i++){
			puntosAlcanzados[i] = false;
			GameObject puntoAlcanzar = (GameObject)UnityEngine.Object.Instantiate(prefabPuntoAlcanzar,puntosTriggers[i],Quaternion.identity);
			((PuntoAlcanzar)puntoAlcanzar.GetComponent(typeof(PuntoAlcanzar))).npalcanzar = i;
			GameObject pmodel = (GameObject)UnityEngine.Object.Instantiate(modelosDisponibles[prefabsAColocar[i]],puntosTriggers[i],Quaternion.identity);
			pmodel.transform.parent = puntoAlcanzar.transform;
		}
		OrientarPuntos();
	}
	
	public override void Randomize(TipoPuzzle tipo){
	}

	public virtual void PuntoAlcanzado(int npunto){
		puntosAlcanzados[npunto] = true;
	}
	
	public override void EnGUI(){
	}
}
