/*
 * A target point that bobs up and down until something enters its trigger, then shrinks away and
 * reports its index npalcanzar to the puzzle rules before destroying itself.
 */
using UnityEngine;

public class PuntoAlcanzar : MonoBehaviour {
	
	public int npalcanzar;
	public bool destroy = false;
	public int dir = 1;
	public float tiempobounce;
	
	public PuntoAlcanzar(){
		
	}
	
	public virtual void Start(){
		// A random start phase keeps the points from bobbing in step.
		tiempobounce = Random.Range(0f,1f);
	}
	
	public virtual void OnTriggerEnter(Collider col){
		destroy = true;
	}
	
	public virtual void Update(){
		if(destroy){
			transform.localScale += -new Vector3(0.5f,0.5f,0.5f)*Time.deltaTime;
			if (transform.localScale.x < 0) {
				NextPuzzle np = ((NextPuzzle)GameObject.Find("NextPuzzle").GetComponent(typeof(NextPuzzle)));
				((PuzzleInfoAlcanzarLugares)np.pi).PuntoAlcanzado(npalcanzar);
				Destroy(gameObject);
			}
		}
		else{
		
			tiempobounce += Time.deltaTime;
			
			if(tiempobounce >= 1){
				tiempobounce = 0;
				dir = -dir;
			}
			
			transform.Translate(Vector3.up*0.2f*Time.deltaTime*dir);
		}
	}
}
