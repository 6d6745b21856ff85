/*
 * Holds a set number of new GameObjects, each carrying a tileCube component.
 */
using UnityEngine;

public class InfoTilelist
{
	public GameObject[] tiles;
	
	public InfoTilelist(){
		
	}
	
	public InfoTilelist(int ntiles){
		tiles = new GameObject[ntiles];
		for(int i = 0; i<tiles.Length; i++){
			tiles[i] = new GameObject();
			tiles[i].AddComponent(typeof(tileCube));
		}
	}
}
