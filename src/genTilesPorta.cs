/*
 * Builds and drives a door platform. Start snaps the door to the tile grid of
 * "tileSelector(Clone)", builds a diamond of tiles around it, recentres the door on them, and
 * applies the saved completion state. Each frame, Update fades the door by the player's distance.
 * It tints the tiles while the player is on the platform or the level is done, and clears the tint
 * otherwise. protaInPlatform must keep being called while the player is on the platform, or
 * protaIn lapses after one second.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class genTilesPorta : MonoBehaviour {
	public GameObject tile;
	public GameObject prota;
	private int radiTiles = 12;
	public Color color;
	private float maxDist = 10f;
	public string id;
	
	private List<GameObject> tiles = new List<GameObject>();
	private bool completed;
	
	private float timeProta = -1f;
	private bool protaIn = false;
	private float lastTimeIn = -1f;
	
	public void Start () {
		prota = GameObject.Find("Prota");
		
		// This placeholder is replaced by the first tile's bounds before anything is encapsulated.
		Bounds boundsTotal = new Bounds(new Vector2(Mathf.Infinity,Mathf.Infinity),new Vector2(-Mathf.Infinity,-Mathf.Infinity));
		
		GameObject tileSelector = GameObject.Find("tileSelector(Clone)");
		
		//------------- Ajusta la posición TILES a TILES de la portita
		
		Vector3 diff = (transform.position - tileSelector.transform.position) / tile.transform.localScale.x ;
		
		// The cast truncates toward zero, so 3.7 becomes 3 and -2.4 becomes -2. The door then sits
		// a whole number of tiles from the selector.
		diff.x = (int) diff.x;
		diff.z = (int) diff.z;

		transform.position = new Vector3(tileSelector.transform.position.x + tile.transform.localScale.x * diff.x, transform.position.y, tileSelector.transform.position.z + tile.transform.localScale.z * diff.z);
		
		Vector3 position = transform.position;
		position.y = prota.transform.position.y - 1;
		transform.position = position;
		
		//-------------
		GameObject actual;
		
		// Each pass places one row of i tiles in front of the door and one behind it. The offset
		// is (radiTiles-i)/2 tiles, from 5 rows out at i=2 to 0 at i=12, and each row starts
		// (i/2)-1 tiles to the left. Rows therefore widen by a tile on each side toward the
		// middle, giving a diamond.
		for(int i = 2; i <= radiTiles ; i+=2){
			Vector3 ini = transform.position + prota.transform.forward*(tile.transform.localScale.x * ((radiTiles-i)/2)) - prota.transform.right*tile.transform.localScale.x*((i/2)-1);
			for(int j = 0; j < i ; j++){
			
				actual = (GameObject) Instantiate(tile, ini + prota.transform.right * tile.transform.localScale.x*(j),transform.rotation);
				actual.GetComponent<tileMovement>().portaTile = true;
				actual.GetComponent<tileMovement>().porta = this.gameObject;
				tiles.Add(actual);
				if(i==2 && j == 0) boundsTotal = actual.collider.bounds;
				boundsTotal.Encapsulate(actual.collider.bounds);
			}
			ini = transform.position - prota.transform.forward*(tile.transform.localScale.x * ((radiTiles-i)/2)) - prota.transform.right*tile.transform.localScale.x*((i/2)-1);
			for(int j = 0; j < i ; j++){
				actual = (GameObject) Instantiate(tile, ini + prota.transform.right * tile.transform.localScale.x*(j),transform.rotation);
				actual.GetComponent<tileMovement>().portaTile = true;
				actual.GetComponent<tileMovement>().porta = this.gameObject;
				tiles.Add(actual);
				boundsTotal.Encapsulate(actual.collider.bounds);
			}
		}
		
		// Centring on the combined bounds moves the door to the middle of the diamond, since it
		// began at the pointed end's column.
		transform.position = new Vector3(boundsTotal.center.x, 0, boundsTotal.center.z);
		
		position = transform.position;
		// The door's centre sits half a tile above the ground plane, which is one unit below the
		// player.
		position.y = prota.transform.position.y - 1 + tile.transform.localScale.y/2;
		transform.position = position;
		
		LevelCompleted();
		
	}

	public void Update () {
		// protaIn drops once protaInPlatform hasn't been called for more than 1 s.
		if (Time.time - lastTimeIn > 1)
		protaIn = false;
		
		float dist = Vector3.Distance(prota.transform.position, transform.position);
		Color materialColor = transform.renderer.material.color;
		// The alpha is (10/dist)^2. It is 0.25 at 20 units and 1 or more at 10 units or closer.
		materialColor.a = Mathf.Pow(maxDist/dist, 2);
		transform.renderer.material.color = materialColor;
		if(protaIn || completed){
		
			foreach (GameObject actual in tiles) {
				// The brightening falls with a tile's distance from the door and with the time
				// since the player stepped on. A tile 2 units away, 1 s after entry, gets
				// (0.5/1)/5 = 0.1 added to each channel.
				float porc = ((1/(Vector3.Distance(transform.position, actual.transform.position)))/(Time.time-timeProta))/5;
				actual.SendMessage("setPortaColor",new Color(color.r + porc, color.g + porc, color.b + porc));
				
			}
		}else{
			foreach (GameObject actual in tiles) {
				actual.SendMessage("disablePortaColor");
				
			}
		}
		
	}
	
	public void OnTriggerStay(Collider col){
		// Read as held: this runs with the physics step, which a frame may have none or several of;
		// openDoor acts only once.
		if(col.tag == "prota" && Input.GetKey(KeyCode.E)){
			// openDoor receives this door's GameObject.
			col.gameObject.SendMessage("openDoor", gameObject);
		}
	}
	
	public void LevelCompleted(){
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a door with no saved entry counts as
		// not completed.
		completed = PlayerPrefs.GetInt(id)==1;
		if(completed){
			foreach (GameObject actual in tiles) {
				actual.SendMessage("setPortaColor",color);
				
			}
		}
	}
	
	public void protaInPlatform(){
		
		// timeProta records only the moment of entry, not every call, so the brightening in Update
		// decays from entry.
		if(!protaIn)
			timeProta = Time.time;
		
		lastTimeIn = Time.time;
		protaIn = true;
	}
}
