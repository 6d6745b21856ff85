/*
 * Runs a boss puzzle. CreateInitialCubes scatters random cubes, spawns the boss at centroPuzzle
 * with vidabossMax life, and places one cannon on a fresh tile per cube generated. Each cannon
 * gets danoCanon damage, a random available colour and a firing cost of numCubosActivarCanon. The
 * puzzle is won once the boss's vida drops to 0 or below, and it is never lost.
 */
using UnityEngine;

[System.Serializable]
public class PuzzleInfoPatronesMochila : PuzzleInfo
{

	public int vidabossMax;
	public int vidabossAct;
	public int numCanones;
	public int danoCanon;
	public int numCubosActivarCanon;
	
	
	public float tiempoLanzarCubos;
	public float tiempoActualLanzarCubos;
	
	public float tiempoDestruirCubos;
	public float tiempoActualDestruirCubos;
	
	public GameObject boss_go;
	


	// Use this for initialization
	public PuzzleInfoPatronesMochila()
	{
		vidabossMax = 4;
		vidabossAct = vidabossMax;
		this.numCanones = 4;
		this.danoCanon = 1;
		this.numCubosActivarCanon = 2;
		
		this.tiempoLanzarCubos = 14f;
		this.tiempoDestruirCubos = 10f;

	}
	
	public override void Construir()
	{
	}
	
	public override void CreateInitialCubes()
	{
		tileList tl = (tileList) Object.FindObjectOfType(typeof(tileList));
		// Integer maths with an exclusive upper bound: with dificultad 1 and ntiles 50,
		// (5*50)/25=10, so 0 to 9 cubes and as many cannons.
		int numBlq = Random.Range(0,(this.dificultad+4) * this.ntiles /25);
		for(int i = 0; i< numBlq;i++)
			tl.generaCubes(this.coloresDisponibles);
		
		//colocacion del boss
		this.boss_go = (GameObject) Object.Instantiate(this.boss_prefab, this.centroPuzzle,Quaternion.identity);
		((Boss) this.boss_go.GetComponent(typeof(Boss))).vida = this.vidabossMax;
		float dist = Vector3.Distance(this.centroPuzzle,tl.tiles[0].transform.position);
		// The boss is sized to 80% of the distance from the centre to tile 0.
		this.boss_go.transform.localScale = new Vector3(1f,1f,1f) * dist * 0.8f;

		for (int i = 0; i< numBlq;i++)
		{
			// Each cannon picks its tile independently, so two cannons can land on the same tile.
			int tileBlq = Random.Range(0,this.ntiles);
			//colocacion de canones
			
		
			bool randomV = (Random.value > 0.5f);
			Quaternion quat = Quaternion.identity;
			Quaternion quat2 = Quaternion.Euler( 0, 90, 0);
			// With even odds, the cannon is rolled 180° and turned 270° instead of 90°, which
			// flips its facing.
			if(!randomV){
				quat = Quaternion.Euler( 0, 0, 180);
				quat2 = Quaternion.Euler( 0, 270, 0);
			}
			GameObject cannon = (GameObject) Object.Instantiate(this.canon_prefab, tl.tiles[tileBlq].transform.position+ tl.tiles[tileBlq].transform.forward, tl.tiles[tileBlq].transform.rotation * quat2 * quat);
			GameObject tile = (GameObject) Object.Instantiate(this.tile_prefab, tl.tiles[tileBlq].transform.position+ tl.tiles[tileBlq].transform.forward, tl.tiles[tileBlq].transform.rotation );
			
			// Parenting the cannon to its new tile, placed one unit along the chosen tile's
			// forward, makes the two move together.
			cannon.transform.parent = tile.transform;
			((Cannon) cannon.GetComponent(typeof(Cannon))).damage = this.danoCanon;
			((Cannon) cannon.GetComponent(typeof(Cannon))).SetColor(this.ColorDisponibleRandom());
			((Cannon) cannon.GetComponent(typeof(Cannon))).activo = true;
			((Cannon) cannon.GetComponent(typeof(Cannon))).preuDisparar  = this.numCubosActivarCanon;
		}
	}
	
	public override void LogicaExtraPorFrame(float dTime){
		
	}
	
	public override void EliminarCubo(MoebColor col){
	}
	
	public override void EliminarConjunto(int num, MoebColor col){

	}
	
	public override bool Win() 
	{
		// boss_go is set only in CreateInitialCubes, so Win must not be called before it.
		return ((Boss) this.boss_go.GetComponent(typeof(Boss))).vida <= 0;
		
	}
	
	public override bool Loose()
	{
		return false;
	}
	
	public override void ShowStartMessage()
	{
	
	}
	
	public override void ShowLostMessage()
	{
	
	}
	
	public override void Restart(){
	
	}
	
	public override void Randomize(TipoPuzzle tipo)
	{
	
	}
	
	public override void EnGUI(){
		
		
	}
	

}
