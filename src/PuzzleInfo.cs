/*
 * Base rules and settings for a puzzle: tile count, enabled colors, grouping size, difficulty,
 * start-message timing and prefabs, with virtual hooks for setup, per-frame logic, cube removal,
 * win and loss checks and GUI. The base hooks do nothing, and Win and Loose return false. An
 * instance is held by the persistent NextPuzzle, where other components read and update it.
 */
using System;
using UnityEngine;

public class PuzzleInfo {
	public TipoPuzzle tipo;
	//numero de bloques
	public int ntiles = 50;
	//lista de colores disponibles
	public int numcolors = 4;
	public bool[] coloresDisponibles;
    //generar bloques iniciales aleatoriamente
    public bool bloquesInicialesRandom = true;
    //bloques iniciales
    public InfoTilelist bloquesIniciales;
	//tamaño agrupacion para eliminar bloques
	public int tamanoAgrupacion =  3;
	//generar bloques periodicamente
	public bool generarCubosRandom;
	//tiempo entre generaciones
	public float tiempoGeneracionRandom = 25;
	//numero de cubos generados
	public int cantidadGeneracionRandom;
	//dificultad
	public int dificultad = 2;
	
	public Vector3 centroPuzzle;
	
	public GameObject[] modelosDisponibles;
	
	public GameObject prefabPuntoAlcanzar;
	
	public bool showStartMessage = true;
	public float secondsToShowStartMessage = 5;
	public float secondsShowingStartMessage;

	public GameObject canon_prefab, boss_prefab, tile_prefab;
	
	public PuzzleInfo(){
		// Sized from numcolors at construction, so changing numcolors later does not resize it.
		coloresDisponibles = new bool[numcolors];
	}
		
	public virtual void Construir(){
		
	}
	
	//crear los cubos iniciales
	public virtual void CreateInitialCubes(){
		
	}
	
	public virtual void LogicaExtraPorFrame(float dTime){
		
	}
	
	//Situaciones de victoria o derrota
	public virtual void EliminarCubo(MoebColor col){
		
	}
	
	public virtual void EliminarConjunto(int num, MoebColor col){
		
	}
	
	public virtual bool Win(){
		return false;
	}
	
	public virtual bool Loose(){
		return false;
	}
	
	public virtual void ShowStartMessage(){
		
	}
	
	public virtual void ShowLostMessage(){
		
	}
	
	public virtual void Restart(){
		
	}
	
	public virtual void Randomize(TipoPuzzle tipo){
	}
	
	public virtual void EnGUI(){
		
	}
	
	public virtual void ResetearTilecubesPI(){
		this.bloquesIniciales = new InfoTilelist(ntiles);
	}
														
	public virtual MoebColor ColorDisponibleRandom(){
		UnityScript.Lang.Array ind = new UnityScript.Lang.Array();
		// Picks evenly among enabled indices; with 0 and 2 enabled, each has half the chance. At
		// least one entry must be true for there to be a color to pick.
		for(int i = 0; i < numcolors; i++){
			if(coloresDisponibles[i])
				ind.Push(i);
		}
		
		int n = UnityEngine.Random.Range(0,ind.Count);
		
		return (MoebColor)ind[n];
	}
}
