/*
 * Starts the attached audio source playing when the object wakes.
 */
using UnityEngine;

public class Musica : MonoBehaviour {
	public Musica(){
		
	}
	
	public virtual void Awake(){
		 this.audio.Play();
	}
	
	public virtual void Main(){
		DontDestroyOnLoad(this.gameObject);
	}
}
