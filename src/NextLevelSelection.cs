/*
 * Persists across scene loads to remember the player's position between scenes and to fade the
 * screen through fade_img. SaveThings stores the position and starts a fade in, LoadThings puts
 * the player back and starts a fade out. Fade advances a one-second timer each frame and OnGUI
 * draws the overlay with alpha taken from it.
 */
using UnityEngine;

public class NextLevelSelection : MonoBehaviour {
	public Vector3 moebii_position;

	public Texture2D fade_img;

	public float time_fading = 0;

	public bool fade_in = false;
	public bool fade_out = false;
	
	public NextLevelSelection(){
		
	}

	public virtual void Start(){
		DontDestroyOnLoad(this.gameObject);
		// Position used until SaveThings records one.
		this.moebii_position =  new Vector3(29.59619f,23.30835f,-50);
	}

	public virtual void SaveThings(){
		protaMovement pm = (protaMovement)FindObjectOfType(typeof(protaMovement));
		this.moebii_position =  pm.transform.position;

		fade_in = true;
	}

	public virtual void LoadThings(){
		protaMovement pm = (protaMovement)FindObjectOfType(typeof(protaMovement));
		pm.gameObject.transform.position = this.moebii_position;

		fade_out = true;
	}


	public virtual void Update(){
		if (Input.GetKeyDown("escape"))
			Application.Quit();
		this.Fade(); 

	}

	public virtual void Fade(){
		if(this.fade_in || this.fade_out){
			this.time_fading += Time.deltaTime;

			// After one second a fade in turns into a fade out and a fade out simply ends, so
			// SaveThings alone gives a darken-then-clear cycle.
			if(this.time_fading > 1){
				this.time_fading = 0;
				
				if(this.fade_in){
					this.fade_out = true;
					this.fade_in = false;
				}
				else this.fade_out = false;
			}
		}
		else this.time_fading = 0;

	}

	public virtual void OnGUI(){
		if(this.fade_in){
			
			float transparency = this.time_fading;
			
			Color temp = GUI.color;
			GUI.color = new Color(temp.r, temp.g, temp.b, transparency);
			
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), this.fade_img);
		}
		else if(this.fade_out){
			float transparency = 1 - this.time_fading;
			
			Color temp = GUI.color;
			GUI.color = new Color(temp.r, temp.g, temp.b, transparency);
			
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), this.fade_img);
		}
		else{
			float transparency = 1;
			
			// Outside a fade the GUI alpha goes back to 1 for later GUI drawing.
			Color temp = GUI.color;
			GUI.color = new Color(temp.r, temp.g, temp.b, transparency);
		}

	}

	
}
