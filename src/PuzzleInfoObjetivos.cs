/*
 * Runs a colour-objective puzzle. A random available colour is the target, and clearing a set of
 * that colour counts one objective, restarts the timer and draws a new target. If the timer
 * reaches tiempoMaxParaCumplirObjetivo instead, one failure is counted and the timer restarts with
 * the same target. The puzzle is won at ObjetivosALograr objectives and lost at
 * ObjetivosFalladosParaPerder failures. CreateInitialCubes picks the first target.
 */
using UnityEngine;
[System.Serializable]
public class PuzzleInfoObjetivos : PuzzleInfo
{

	public int ObjetivosALograr;
	public int ObjetivosLogrados;

	public MoebColor objetivoActual;

	public int ObjetivosFalladosParaPerder;
	public int ObjetivosFallados;
	
	public float tiempoMaxParaCumplirObjetivo;
	public float tiempoGastadoParaCumplirObjetivo;
	public float time_playing = 0f;


	// Use this for initialization
	public PuzzleInfoObjetivos()
	{
		this.ObjetivosALograr = 10;
		this.ObjetivosFalladosParaPerder = 10;
	
		this.tiempoMaxParaCumplirObjetivo = 7f;

	}
	
	virtual public void PuzzleInfo () 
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
		this.objetivoActual = this.ColorDisponibleRandom();
	}
	
	public override void LogicaExtraPorFrame(float dTime){
		
		this.tiempoGastadoParaCumplirObjetivo+=dTime;
		
		// With the 7 s limit and no success, a failure is added every 7 s, so the default 10
		// failures take 70 s.
		if(this.tiempoGastadoParaCumplirObjetivo >= this.tiempoMaxParaCumplirObjetivo)
		{
			this.tiempoGastadoParaCumplirObjetivo = 0;
			this.ObjetivosFallados++;
		}
		
	}
	
	public override void EliminarCubo(MoebColor col){
	}
	
	public override void EliminarConjunto(int num, MoebColor col){
		// Sets of any other colour are ignored and do not reset the timer.
		if(col == this.objetivoActual){
			this.ObjetivosLogrados++;
			this.tiempoGastadoParaCumplirObjetivo = 0;
			this.objetivoActual = this.ColorDisponibleRandom();
		}
	}
	
	public override bool Win() 
	{
		// For the first 3 seconds of Win calls the count is kept at 0, so sets cleared at start
		// never count toward the objectives.
		if(time_playing < 3){
			this.ObjetivosLogrados = 0;
			time_playing += Time.deltaTime;
			return false;
		}
		return (ObjetivosLogrados >= ObjetivosALograr);
		
	}
	
	public override bool Loose()
	{
		return (ObjetivosFallados >= ObjetivosFalladosParaPerder);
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
		
		// Shows the target colour and the progress, for example "red: 3 / 10".
		GUI.Label(new Rect (0,0,500, 100), objetivoActual+": "+ObjetivosLogrados+" / "+ObjetivosALograr);
		
	}
	

}
