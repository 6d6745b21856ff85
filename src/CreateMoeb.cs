/*
 * Builds a ring of ntiles cubes from a prefab, each rolled a little more than the last so the ring
 * closes with a half twist. It maps one linear coordinate along the ring to a world position and
 * rotation for the player. Awake reads the tile count from the PuzzleInfo on the persistent
 * NextPuzzle and writes the puzzle center back into it. Coordinates from 0 to ncubes*lado lie on
 * one face, values up to twice that on the other, and ArreglarPoslin folds both onto the same
 * cubes.
 */
using UnityEngine;


public class CreateMoeb : MonoBehaviour {

	public PuzzleInfo pi;

	public int ncubes;
	public GameObject moebcube_pref;

	public float lado;
	
	public GameObject[] cubes; //vector de todos los cubos

	public bool hecho;


	public CreateMoeb(){
		lado =1; //lado de un cubo
	}

	public virtual void Awake(){
		this.pi = ((NextPuzzle)FindObjectOfType(typeof(NextPuzzle))).pi;
		this.ncubes = this.pi.ntiles;

		cubes = new GameObject[ncubes];
		float angle = 0;
		float angle2 = 0;
		Vector3 pos = new Vector3(0,0,0);
		for (int i = 0; i < ncubes; i++) {
			// Each tile turns 360/n more about Z and rolls 180/n more about its own X, and the
			// next one goes one lado along this tile's right axis; with n = 50 that is 7.2 and 3.6
			// degrees per step.
			GameObject tile = (GameObject)Instantiate(moebcube_pref,pos,Quaternion.Euler(new Vector3(0,0,angle)));
			tile.name = "moebcube_" + i;
			cubes[i] = tile;
				
			tile.transform.Rotate(angle2,0,0);
						
			angle += 360f/ncubes;
			angle2 += 180f/ncubes;
			
			pos += tile.transform.right * lado;
		
		}	
		// Cube n/2 lies about halfway round the ring, so its midpoint with cube 0 approximates the
		// ring's center.
		this.pi.centroPuzzle = (cubes[0].transform.position + cubes[ncubes/2].transform.position)/2;

		this.pi.showStartMessage = true;
		this.pi.secondsShowingStartMessage = 0;
	}
	
	
	public virtual int CalculaNumCub (float pos_lin) {
		int ncubcalc =(int) pos_lin;
		return (int) (ncubcalc/this.lado);
	}
	
	/// <summary>
	/// Wraps into [0, ncubes*lado); with 50 cubes and lado 1, 51.3 becomes 1.3 and -0.5 becomes
	/// 49.5.
	/// </summary>
	public virtual float ArreglarPoslin (float poslin) {
		while (poslin >= (this.ncubes*this.lado)) {
			poslin -= (this.ncubes*this.lado);
		}
		while (poslin < 0) 
			poslin += (this.ncubes*this.lado);
		return poslin;
	}
	

	/// <summary>
	/// True at or beyond one lap, where the coordinate stands for the other face.
	/// </summary>
	public virtual bool AreWeInTop(float pos_lin) {
		bool dejarTop = false;
		if (!(pos_lin < (this.ncubes*this.lado))) {
			dejarTop = !dejarTop;
		}
		return dejarTop;

	}

	public virtual Vector3 GetPosProta(float poslin)
	{
		poslin = this.ArreglarPoslin(poslin);
		int ncubcalc = this.CalculaNumCub(poslin);


		float distcub2 = poslin - (ncubcalc * this.lado);
        
		int cub1;
		int cub2;
		float t;
		// Blends between the two cube centers the point lies between; with lado 1 and 50 cubes,
		// 0.2 gives cubes 49 and 0 at t 0.7, and 1.8 gives cubes 1 and 2 at t 0.3.
		if (!(distcub2 > (this.lado / 2))) {
			cub1 = ncubcalc - 1;
			if ((cub1 < 0)) {
				cub1 += this.ncubes;
			}
			
			cub2 = ncubcalc;
			t = ((this.lado / 2) + distcub2);
		}
		else {
			cub1 = ncubcalc;
			cub2 = (ncubcalc + 1);
			if ((cub2 >= ncubes)) {
				cub2 -= this.ncubes;
			}
			
			t = (distcub2 - (this.lado / 2));
		}
		return Vector3.Lerp(cubes[cub1].transform.position, cubes[cub2].transform.position, t);
    }
	
	public virtual float abs (float f){
		return ((f >= 0) ? f : -f);
	}
		
	public virtual Quaternion GetRotProta (float poslin) {
		float poslin_aux = this.ArreglarPoslin(poslin);
		
		int ncubcalc = this.CalculaNumCub (poslin_aux);
        
		float distcub2 = (poslin_aux - (ncubcalc * this.lado));
        
		int c1;
		
		int c2;
		
		float t;
		
		bool cambio_c1 = false;
		
		bool cambio_c2 = false;
		
		if (!(distcub2 > (this.lado / 2))) {
            
			c1 = (ncubcalc - 1);
			
			if ((c1 < 0)) {
				c1 += this.ncubes;
			}
			
			c2 = ncubcalc;
			
			t = ((this.lado / 2) + distcub2);
			
			// When the lower neighbour wraps across the seam, its up vector is turned over, since
			// the half twist leaves the last cube facing opposite to the first.
			if ((c1 > c2)) {
				cambio_c1 = true;
			}
		}
        else {
			
			c1 = ncubcalc;
			
			c2 = (ncubcalc + 1);
			
			if ((c2 >= ncubes)) {
				c2 -= this.ncubes;
			}
			
			t = (distcub2 - (this.lado / 2));
			
			if ((c2 < c1)) {
				cambio_c2 = true;
			}
        }
        
		Vector3 vi1 = cubes[c1].transform.up;
		
		Vector3 vi2 = cubes[c2].transform.up;
        
		if (cambio_c1) {
			vi1 = -vi1;
		}
		else if (cambio_c2) {
			vi2 = -vi2;
		}
        
        
		// Beyond one lap the player is on the other face, so both up vectors are turned over.
		if (!(poslin < (this.ncubes * this.lado))) {
			vi1 = -vi1;
			vi2 = -vi2;
		}
        
		Vector3 vd1 = cubes[c1].transform.right;
		
		Vector3 vd2 = cubes[c2].transform.right;
		
		// Forward follows each cube's right axis and up follows the chosen face; the two rotations
		// are blended with the same t as the position.
		Quaternion q1 = Quaternion.LookRotation(vd1, vi1);
		
		Quaternion q2 = Quaternion.LookRotation(vd2, vi2);
		
		return Quaternion.Lerp(q1, q2, t);
    }
	
	public virtual void Update(){
		if (Input.GetKeyDown("escape"))
			Application.Quit();
	}
}
