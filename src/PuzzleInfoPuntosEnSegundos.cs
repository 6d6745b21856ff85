/*
 * Runs a score-against-time puzzle. Cleared sets add their cube count times a multiplier, which
 * doubles for each set cleared within tiempoMaxParaPuntuacionExtra of the last and otherwise
 * returns to 1. The puzzle is won when puntosActuales reaches puntosAlcanzar and lost once
 * segundosActuales reaches segundosParaAlcanzar. CreateInitialCubes randomises both targets and
 * anchors the "NextPuzzle" text top-right, where LogicaExtraPorFrame writes the score and time
 * left every frame.
 */
using UnityEngine;

[System.Serializable]
public class PuzzleInfoPuntosEnSegundos : PuzzleInfo
{

	public int puntosAlcanzar;
	public int puntosActuales;
	public float segundosParaAlcanzar;
	public float segundosActuales;

	public float tiempoUltimoBloque;
	public float tiempoUltimoConjunto;
	public float multiplicadorConjuntos;

	public float tiempoMaxParaPuntuacionExtra;

	public bool entra;
	public GUIText guiText;

	public float time_playing = 0f;

	// Use this for initialization
	public PuzzleInfoPuntosEnSegundos()
	{
		puntosAlcanzar = 60;
		this.segundosParaAlcanzar = 50f;
		this.tiempoUltimoBloque =999999f;
		this.tiempoUltimoConjunto =9999999f;
		this.multiplicadorConjuntos =1f;
		this.tiempoMaxParaPuntuacionExtra = 2f;
	}
	
	public override void Construir()
	{
	}
	
	public override void CreateInitialCubes()
	{
		tileList tl = (tileList) Object.FindObjectOfType(typeof(tileList));
		if(this.bloquesInicialesRandom){	
			for(int i = 0; i<this.dificultad;i++)
				tl.generaCubes(this.coloresDisponibles);
		}
		
		
		this.puntosActuales = 0;
		// These are integer ranges with exclusive ends, so the target is 20 to 59 points. The time
		// allowed is that target to target+19 seconds: 30 points allows 30 to 49 s.
		this.puntosAlcanzar = Random.Range(20,60);
		this.segundosParaAlcanzar = Random.Range(this.puntosAlcanzar,this.puntosAlcanzar + 20);
		GameObject text = GameObject.Find("NextPuzzle");
		this.guiText = text.guiText;
		this.guiText.anchor = TextAnchor.UpperRight;
		text.transform.position = new Vector3(0.99f,0.99f,0f);
		
	}
	
	public override void LogicaExtraPorFrame(float dTime){
		this.tiempoUltimoConjunto+=dTime;
	
		this.segundosActuales+=dTime;
		// The cast truncates toward zero, so 12.8 s remaining shows as 12.
		int segundosRestantes = (int)(this.segundosParaAlcanzar - this.segundosActuales);
		
		guiText.text = "Score: "+this.puntosActuales+"/"+this.puntosAlcanzar+"\n"+"Time left: "+segundosRestantes;
	}
	
	public override void EliminarCubo(MoebColor col){

	}
	
	public override void EliminarConjunto(int num, MoebColor col){
		
		int puntosConjunto =num ; 
		
		// Worked example with sets 1 s apart: the first gives multiplier 1 because the start value
		// is huge, then 2, then 4. A 3-cube third set therefore scores 12.
		if(this.tiempoUltimoConjunto<=this.tiempoMaxParaPuntuacionExtra)
			this.multiplicadorConjuntos *= 2f;//esto va multiplicando por 2 cada vez... lo cual está mal ya que puede multiplicar hasta por 2 11esimos=2048
		else
			this.multiplicadorConjuntos = 1;
		this.tiempoUltimoConjunto = 0;
		
    	puntosConjunto = (int) (puntosConjunto * this.multiplicadorConjuntos);
    	this.puntosActuales+=puntosConjunto;
    	
		this.entra = true;

	}
	
	public override bool Win() 
	{
		
		// Points scored in the first 4 s of deltaTime summed over Win calls are zeroed. Loose has
		// no such delay.
		if(time_playing < 4){
			this.puntosActuales = 0;
			time_playing += Time.deltaTime;
			return false;
		}
		else{
			return (this.puntosActuales >= this.puntosAlcanzar);
		}
		
	}
	
	public override bool Loose()
	{
		// Written as a negation, so Loose becomes true when segundosActuales equals
		// segundosParaAlcanzar, not only after it.
		return !(this.segundosActuales < this.segundosParaAlcanzar);
		
	}
	
	public override void ShowStartMessage()
	{
	}
	
	public override void ShowLostMessage()
	{
	
	}
	
	public override void Restart(){
		base.Restart();
	}
	
	public override void Randomize(TipoPuzzle tipo)
	{
	
	}
	
	public override void EnGUI(){
		
	}
	

}
