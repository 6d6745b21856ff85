/*
 * Loads the scene at build index 2 each time Return is pressed.
 */
using UnityEngine;

public class PruebaNextPuzzle : MonoBehaviour {	
	public NextPuzzle np;
	
		public PruebaNextPuzzle() 
    	{
    	}
		
		public virtual void Start() 
    	{
		}
    
		public virtual void Update() 
    	{
			if (Input.GetKeyDown(KeyCode.Return))
				Application.LoadLevel(2);
    	}
}
