using UnityEngine;
[System.Serializable]
public class PuzzleInfoElimPiezas : PuzzleInfo
{

	public int npiezasTotal;
	public int npiezasActual;
	
	//colores de la configuracion final, resuelta
	private System.Collections.Generic.List<MoebColor> configFinal = new System.Collections.Generic.List<MoebColor>();
	
	virtual public void PuzzleInfoPuntosEnSegundos () 
	{
	}
	
	public override void Construir()
	{
	}
	
	/// <summary>
	/// The finished configuration: ngrupos groups of tamanoAgrupacion cubes of one available colour
	/// each, and ncubos_extra more cubes, each of a colour that a group has, so every colour present
	/// can be cleared.
	/// </summary>
	virtual public void CrearConfigFinal(int ngrupos, int ncubos_extra)
	{
		configFinal.Clear();
		for(int i = 0; i < ngrupos; i++){
			MoebColor col = this.ColorDisponibleRandom();
			for(int j = 0; j < this.tamanoAgrupacion; j++)
				configFinal.Add(col);
		}
		int cubosGrupos = configFinal.Count;
		for(int i = 0; i < ncubos_extra && cubosGrupos > 0; i++)
			configFinal.Add(configFinal[Random.Range(0, cubosGrupos)]);
	}
	
	/// <summary>
	/// Scatters the finished configuration over the ring, so play begins with it undone.
	/// </summary>
	virtual public void ModificarConfigFinal()
	{
		tileList tl = (tileList) Object.FindObjectOfType(typeof(tileList));
		foreach(MoebColor col in configFinal)
			tl.afegirCubRandom(col);
	}
	
	public override void CreateInitialCubes()
	{
		tileList tl = (tileList) Object.FindObjectOfType(typeof(tileList));
		if(this.bloquesInicialesRandom){
			
			// Groups range from dificultad to 2*dificultad-1, since Random.Range with ints
			// excludes the upper bound.
			int grupos = this.dificultad + Random.Range(0,this.dificultad);
			
			int cubos_extra = this.dificultad *(2 + Random.Range(0,this.dificultad+5));
			CrearConfigFinal(grupos,cubos_extra);
			ModificarConfigFinal();
		}
		
		
		
		// Counts every ColorCube in the scene after generation, so both random and hand-placed
		// cubes must be cleared.
		npiezasTotal = Object.FindObjectsOfType(typeof(ColorCube)).Length;
		npiezasActual = npiezasTotal;	
	}
	
	public override void LogicaExtraPorFrame(float dTime){
		
		
		
	}
	
	public override void EliminarCubo(MoebColor col){
		this.npiezasActual--;
	}
	
	public override void EliminarConjunto(int num, MoebColor col){
		
		
	}
	
	public override bool Win() 
	{
		
		// Equality, not <=, so the count must reach exactly zero; an extra decrement past zero
		// never wins.
		return (this.npiezasActual == 0);
		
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
		
		GUI.Label(new Rect (0,0,500, 100), npiezasActual+" / "+npiezasTotal);
		
	}
	

}
