/*
 * A colored block that, once exploded, spins and shrinks for half a second, then tells the current
 * puzzle rules which color went and destroys itself. setColor tints the first child's material and
 * copies that tint to the particle color. Explode starts the death animation, adds score and plays
 * a sound. GetColor maps the same color enum to RGB for other code.
 */
using UnityEngine;

public class ColorCube : MonoBehaviour {
	bool dead = false;
	float timerdead = 0;
	MoebColor color;

	//Spins, shrinks and finally destroys a dead cube
	public virtual void Update () {
		if(dead){
			// Spins 500 degrees per second about local Y while the scale drops by 0.5 per second,
			// so a unit cube is at 0.75 when the 0.5 s timer ends.
			transform.Rotate(0,500*Time.deltaTime,0);
			transform.localScale += -new Vector3(0.5f,0.5f,0.5f)*Time.deltaTime;
			timerdead += Time.deltaTime;
			if (timerdead >= 0.5f) {
				// Needs a NextPuzzle in the scene, since the puzzle rules are read from it.
				PuzzleInfo pi = ((NextPuzzle)FindObjectOfType(typeof(NextPuzzle))).pi;
				pi.EliminarCubo(color);
				Destroy(gameObject);
			}
		}
	}
	
	//Public methods to call the logic
	//Return the color for the given enum
	public static Color GetColor(MoebColor col){
		switch(col){
		case MoebColor.red:
			return new Color(245/255f, 33/255f, 17/255f);
		case MoebColor.green:
			return new Color(52/255f, 234/255f, 85/255f);
		case MoebColor.blue:
			return new Color(35/255f, 71/255f, 249/255f);
		case MoebColor.yellow:
			return new Color(242/255f, 199/255f, 36/255f);
		default:
			// Any other value gives the default Color, with all four components zero.
			return new Color();
		}
	}
	
	//set the color of this cube
	public virtual void setColor(MoebColor col){
		color = col;
		switch(color){
		case MoebColor.red:
			transform.GetChild(0).renderer.material.SetColor("_Color",new Color(245/255f, 33/255f, 17/255f));
			break;
		case MoebColor.green:
			transform.GetChild(0).renderer.material.SetColor("_Color",new Color(52/255f, 234/255f, 85/255f));
			break;
		case MoebColor.blue:
			transform.GetChild(0).renderer.material.SetColor("_Color",new Color(35/255f, 71/255f, 249/255f));
			break;
		case MoebColor.yellow:
			transform.GetChild(0).renderer.material.SetColor("_Color",new Color(242/255f, 199/255f, 36/255f));
			break;
		}
		particleSystem.startColor = transform.GetChild(0).renderer.material.color;
	}
	
	//explode cube
	public virtual void Explode(){
		dead = true;
		particleSystem.Emit(10);
		ColocaProta.score += 100;
		if(Application.loadedLevel != 0){
			ColocaProta cp = (ColocaProta)GameObject.Find("Prota").GetComponent(typeof(ColocaProta));
			cp.ReprodSonidoDestruirBloque(color);
		}
	}
	
	//destroy cube
	public virtual void Destroy(){
		dead = true;
		Destroy(gameObject);
	}
	
	//Returns the color for this cube
	public virtual MoebColor getColor(){
		return color;
	}
}
