/*
 * Runs a combo-goal puzzle. Each set cleared within tiempoMaxParaPuntuacionExtra seconds of the
 * previous one raises numComboAlcanzarActual, and a later set restarts it at 1. Win reports
 * success once that count reaches numComboAlcanzar, and Loose never fails the puzzle. Each frame,
 * LogicaExtraPorFrame ages the time since the last set and shows the count on the "NextPuzzle"
 * text, which shrinks as the window runs out. CreateInitialCubes must run before
 * LogicaExtraPorFrame, because it is the step that sets guiText.
 */
using UnityEngine;
[System.Serializable]
public class PuzzleInfoConseguirCombo : PuzzleInfo
{

	public int numComboAlcanzar;

	public int numComboAlcanzarActual;

	public float tiempoUltimoBloque;
	public float tiempoUltimoConjunto;
	public float multiplicadorConjuntos;

	public float tiempoMaxParaPuntuacionExtra;

	public bool entra;
	public GUIText guiText;

	public float time_playing = 0f;

	// Use this for initialization
	public PuzzleInfoConseguirCombo()
	{
		this.tiempoUltimoBloque =999999f;
		// The huge start value puts the first cleared set outside the window, so the count starts
		// at 1.
		this.tiempoUltimoConjunto =9999999f;
		this.multiplicadorConjuntos =1f;
		this.tiempoMaxParaPuntuacionExtra = 2f;
		this.numComboAlcanzar = 3;
		
	}
	
	virtual public void PuzzleInfoPuntosEnSegundos () 
	{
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
		
		GameObject text = GameObject.Find("NextPuzzle");
		this.guiText = text.guiText;
		text.transform.position = new Vector3(0.9f,.5f,0f);
		this.guiText.alignment = TextAlignment.Center;

		this.guiText.fontSize = 80;
		this.guiText.anchor = TextAnchor.MiddleCenter;
	}
	
	public override void LogicaExtraPorFrame(float dTime){
		this.tiempoUltimoConjunto+=dTime;
		
		//mostrar el texto de x3 por ejemplo
		if(this.tiempoUltimoConjunto<=this.tiempoMaxParaPuntuacionExtra)
		{
			
			this.guiText.text = "x"+this.numComboAlcanzarActual;
			// The font shrinks linearly over the window. With a 2 s window, it is 80*(1-0.5/2)=60
			// at 0.5 s and 0 at 2 s.
			this.guiText.fontSize = (int)((80) * (1-this.tiempoUltimoConjunto/this.tiempoMaxParaPuntuacionExtra));
		}
		else{
			this.guiText.text = string.Empty;
		}
		
	}
	
	public override void EliminarCubo(MoebColor col){
	}
	
	public override void EliminarConjunto(int num, MoebColor col){
		// The boundary is inclusive: a set cleared exactly tiempoMaxParaPuntuacionExtra seconds
		// after the last one still extends the combo.
		if(this.tiempoUltimoConjunto<=this.tiempoMaxParaPuntuacionExtra)
			numComboAlcanzarActual++;
		else
			numComboAlcanzarActual = 1;
		this.tiempoUltimoConjunto = 0;
		
	}
	
	public override bool Win() 
	{
		
		if(time_playing < 3){
			// For the first 3 seconds of deltaTime summed over Win calls, the count is held at 0,
			// so sets cleared as the puzzle starts never count.
			this.numComboAlcanzarActual = 0;
			time_playing += Time.deltaTime;
			return false;
		}
		else{
			return (numComboAlcanzarActual >= this.numComboAlcanzar);
		}
		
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
		base.Restart();
	}
	
	public override void Randomize(TipoPuzzle tipo)
	{
	
	}
	
	public override void EnGUI(){
	}
	

}
