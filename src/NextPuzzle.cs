/*
 * Persists across loads holding the current PuzzleInfo, and one second after starting loads the
 * next scene in build order, once.
 */
using UnityEngine;
public class NextPuzzle : MonoBehaviour {	
	public PuzzleInfo pi;
	
	public bool started;
	public float time;

		public NextPuzzle() 
    {
    }
		
		public virtual void Start() 
    {

      DontDestroyOnLoad(this);

    }
    
		public virtual void Update() 
    {
    	time += Time.deltaTime;
      	if (time > 1 && !started) 
    	{
    		started = true;
			Application.LoadLevel(Application.loadedLevel + 1);
    	}
    }
}
