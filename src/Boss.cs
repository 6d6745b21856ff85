/*
 * Runs a boss that throws cubes onto tiles near the player, takes cubes off overfull stacks and
 * pulls them in, and tumbles away once vida reaches zero. When its timer reaches the puzzle's
 * tiempoLanzarCubos, it adds two to four cubes to a tile three to five places ahead of or behind
 * the player, depending on cp.right. It then flies them out from itself over half a second through
 * the paired cubestomove and finalcubepos lists.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour {

	public int vida = 4;
	public GameObject prota;
	public float tiempoTemblar;
	public PuzzleInfoPatronesMochila pi;
	public float tiempoPonerpiezasActual = 0;
	public UnityScript.Lang.Array cubestomove = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array finalcubepos = new UnityScript.Lang.Array();
	public float tiempolerp ;
	public ArrayList cubosacomer = new ArrayList();
	
	public void DoDamage(int dmg){
		vida -= dmg;
	}
	// Use this for initialization
	void Start () {
		pi = (PuzzleInfoPatronesMochila)((NextPuzzle)FindObjectOfType(typeof(NextPuzzle))).pi;
		prota = GameObject.Find ("Prota");
	}
	public void EliminarPiezasDemasiadoAltas(){
		
	}
	// Update is called once per frame
	void Update () {
		// Shrinks by deltaTime per second on every axis until x scale reaches zero, which takes
		// about one second from scale 1, while drifting and spinning randomly.
		if (vida <= 0 && transform.localScale.x > 0) {
			transform.localScale -= Vector3.one * Time.deltaTime;
			transform.Translate(- Random.Range(50.0f, 100.0f) * Time.deltaTime, 0, 0);
			transform.Rotate( Random.Range(-100.0f, 100.0f) * Time.deltaTime , Random.Range(-100.0f, 100.0f) * Time.deltaTime , Random.Range(-100.0f, 100.0f) * Time.deltaTime);
		}
		tiempoPonerpiezasActual += Time.deltaTime;
		tiempoTemblar -= Time.deltaTime;
		tiempolerp -= Time.deltaTime;
		if (tiempolerp > 0) {
				for (int i=0; i<cubestomove.Count; i++) {
					GameObject cubMoving = (GameObject)cubestomove [i];
					if (cubMoving != null) {
						// The factor runs from 0 to 1 as tiempolerp falls from 0.5 to 0; at 0.25 a
						// cube is halfway between the boss and its slot.
						cubMoving.transform.position = Vector3.Lerp (this.transform.position, (Vector3)finalcubepos[i], 1-tiempolerp*2);
					}
				}
		} else {
				// Emptied once the flight ends, so the next batch pairs cubes and targets from
				// index 0 again.
				this.cubestomove = new UnityScript.Lang.Array ();
				this.finalcubepos = new UnityScript.Lang.Array ();
		}

		CreateMoeb cm = (CreateMoeb)FindObjectOfType(typeof(CreateMoeb));
		ColocaProta cp = (ColocaProta)FindObjectOfType(typeof(ColocaProta));
		bool top = cm.AreWeInTop(cp.pos_lin);
		float rpos_lin = cm.ArreglarPoslin(cp.pos_lin);
		int numcub = cm.CalculaNumCub(rpos_lin);
		tileList tl = (tileList)FindObjectOfType (typeof(tileList));

		if (tiempoPonerpiezasActual >= pi.tiempoLanzarCubos) {
				tiempoPonerpiezasActual = 0;
				int cuantosPonemos = Random.Range (2, 5);
				if (cp.right)
						numcub += Random.Range (3, 6);
				else
						numcub -= Random.Range (3, 6);
				// A single wrap keeps the index in range: with 20 tiles, 18 + 4 becomes 2 and 1 -
				// 4 becomes 17.
				if (numcub >= tl.numTiles)
						numcub -= tl.numTiles;
				if (numcub < 0)
						numcub += tl.numTiles;
				for (int i=0; i<cuantosPonemos; i++) {
						MoebColor col = pi.ColorDisponibleRandom ();
						GameObject cub = tl.afegirCub (col, numcub, !top);
						// The cube is first placed at its real slot and that position is recorded;
						// then it is moved back to the boss so the lerp above carries it out.
						cubestomove.Push (cub);
						finalcubepos.Push (cub.transform.position);
						cub.transform.position = this.transform.position;
						tiempolerp = 0.5f;
				}
		}

		for (int i=0; i<tl.numTiles; i++) {
			tileCube tile = (tileCube)tl.tiles[i].GetComponent(typeof(tileCube));
			// If the top side holds more than five cubes, the cube at the top index (the list's
			// last entry) is detached, made gravity-free and queued to be pulled in.
			if (tile.getNumCubsTop() > 5) {
				GameObject cubperm = tile.getGameObjectAt(tile.getTopIndex());
				tile.cubeStack.RemoveAt(tile.cubeStack.Count-1);
				cubperm.AddComponent(typeof(Rigidbody));
			 	cubperm.rigidbody.useGravity = false;
				cubosacomer.Add(cubperm);
			}
			if (tile.getNumCubsBot() > 5) {
				GameObject cubperm = tile.getGameObjectAt(tile.getBotIndex());
				// Removing entry 0 shifts the whole list down, so zeroIndex drops by one to keep
				// marking the same cube.
				tile.cubeStack.RemoveAt(0);
				tile.zeroIndex = tile.zeroIndex -1;
				cubperm.AddComponent(typeof(Rigidbody));
				cubperm.rigidbody.useGravity = false;
				cubosacomer.Add(cubperm);
			}	
		}
		for (int i=0; i<cubosacomer.Count; i++) {
				GameObject c = (GameObject)cubosacomer [i];
				if (Vector3.Distance (c.transform.position, this.transform.position) < 0.2f) {
						Destroy (c);
						cubosacomer.RemoveAt (i);
						i--;
				} else
					c.rigidbody.velocity = this.transform.position - c.transform.position;
		}

		if (Vector3.Distance (pi.centroPuzzle, transform.position) > 0.5f)
			this.rigidbody.velocity = pi.centroPuzzle - transform.position;
		if (vida > 0) {
			this.transform.LookAt (prota.transform.position, prota.transform.up);
			this.transform.Rotate (0, -90, 0);
		}
		this.animation.CrossFadeQueued ("idle");
	}
}
