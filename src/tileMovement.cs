/*
 * Animates one floor tile and spreads new tiles around it. Ordinary tiles start at a tenth of full
 * size, grow and settle just below the player's feet, brighten with distance, and start falling
 * and shrinking once far away; farther still, they are destroyed. When the player is not idle and
 * something lies within one unit above a tile, the tile takes a colour from the nearby doors and
 * spawns or recolours rows of tiles around itself. Porta tiles skip growth and falling and
 * brighten relative to their door until setPortaColor gives them a colour.
 */
using UnityEngine; 
[System.Serializable]
public class tileMovement : MonoBehaviour
{		GameObject prota;
		public GameObject tile;

		public bool portaTile;
		Vector3 iPos;
		/// <summary>
		/// Base distance: tiles past 16 units start falling and tiles past 32 are destroyed.
		/// </summary>
		float maxDist = 8;
		GameObject[] portes;
		public GameObject porta;
		bool activated = false;
		/// <summary>
		/// Black means no door colour; brightening and setColor apply to a porta tile only while
		/// this stays black, and disablePortaColor restores black.
		/// </summary>
		Color portaColor = new Color(0,0,0);
		
		float vel;
		
		virtual public void Start()
		{
			prota = GameObject.Find("Prota");
			iPos = transform.position;
			portes = GameObject.FindGameObjectsWithTag("porta");
			
			// Do not scale at full-size if this is part of the other universe.
			if (!portaTile) transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		}

		virtual public void Update()
		{
			// Destroy if far away from prota, to improve performance
			if (!portaTile)
			{
				float distToProta = Vector3.Distance(transform.position,prota.transform.position);
				if(distToProta > maxDist*4) GameObject.Destroy(transform.gameObject);
				
				// Only shrink if it has rigidbody (it's falling).
				if (transform.GetComponent(typeof(Rigidbody)) != null)
				{
					// A falling tile loses 10% of its scale each frame and skips the rest of
					// Update.
					transform.localScale = transform.localScale * 0.9f;
					return;
				}
				else
				{
					// Grows at least 10% per frame, faster near the player, then clamps to 1 × 0.2
					// × 1. From 0.1, that takes at most about 25 frames for x and z and 8 for y.
					transform.localScale = transform.localScale * (1.1f + 1/distToProta);
					Vector3 clampedScale = transform.localScale;
					clampedScale.x = Mathf.Min(clampedScale.x, 1);
					clampedScale.y = Mathf.Min(clampedScale.y, 0.2f);
					clampedScale.z = Mathf.Min(clampedScale.z, 1);
					transform.localScale = clampedScale;
				// Make all tiles move down until they're at level of the floor (but in a random way)
				Vector3 targetPos = iPos;
				targetPos.y = prota.transform.position.y-1;
				
				Vector3 posAlturaProta = transform.position;
				posAlturaProta.y = prota.transform.position.y;
				
					// Distances here are horizontal, and Lerp clamps t to 1. An activated tile
					// sits at floor height within 8 units and halfway back to its spawn height at
					// 16. An unactivated tile within 3 units snaps down; otherwise it descends
					// over half a second as vel grows by 2 per second.
					if (activated) transform.position = Vector3.Lerp(iPos, targetPos, maxDist/Vector3.Distance(posAlturaProta, prota.transform.position));
					else if (Vector3.Distance(posAlturaProta, prota.transform.position) < 3) transform.position = Vector3.Lerp(iPos, targetPos, maxDist*0.5f/Vector3.Distance(posAlturaProta, prota.transform.position));
					else 
					{
						transform.position = Vector3.Lerp(iPos, targetPos, vel);
						vel += Time.deltaTime*2;
					}
					
					if (transform.position.y == targetPos.y) activated = true;
				}

			}

			// iluminar baldosas en relación a la cercanía al prota (ChronoTrigger lo peta)
			if ( !portaTile || (portaTile && portaColor.Equals(new Color(0,0,0))) )
			{
				Color color = transform.GetChild(0).renderer.material.color;
				Color currentColor = color;
				Vector3 posReferencia = prota.transform.position;
					
				if (portaTile) posReferencia = porta.transform.position;
				// Distance is taken from the player, or for porta tiles from their door, cubed and
				// at least 10. Scaled by deltaTime squared, a plain tile 10 units away at 60 fps
				// gains about 0.003 per channel per frame; the per-channel maximum below means
				// this only ever brightens.
				float mag = (transform.position - posReferencia).magnitude;
					if (portaTile) mag = Mathf.Max(10,Mathf.Pow(mag,3));
				
				mag = mag * Mathf.Pow(Time.deltaTime,2);
				currentColor += new Color(1,1,1) * mag;
				Color newColor = transform.GetChild(0).renderer.material.color;
				newColor.r = Mathf.Max(color.r, currentColor.r);
				newColor.g = Mathf.Max(color.g, currentColor.g);
				newColor.b = Mathf.Max(color.b, currentColor.b);
				transform.GetChild(0).renderer.material.color = newColor;
			}
			/*	Comportamiento para los muros lejanos.. */
			if (!portaTile && (Vector3.Distance(transform.position,prota.transform.position) > maxDist*2)) 
			{
				// Once added, the Rigidbody sends this tile into the shrinking branch above on
				// later frames.
				transform.gameObject.AddComponent(typeof(Rigidbody));
			}

			else if (portaTile || (prota.GetComponent(typeof(protaMovement)) as protaMovement).state != CubemanAnim.idle)
			{
				RaycastHit hit = new RaycastHit();
				Debug.DrawRay(transform.position, transform.up, Color.red, 1);
				if (Physics.Raycast(transform.position, transform.up, out hit, 1)) 
				{
					// Starts from the first door, so at least one object tagged porta must exist;
					// the loop keeps the colour of the nearest door.
					Color col = (portes[0].GetComponent(typeof(genTilesPorta)) as genTilesPorta).color;
					
					if (portaTile) porta.SendMessage("protaInPlatform");
					
					float dist = Vector3.Distance(transform.position, portes[0].transform.position);

					foreach (GameObject g in portes)
					{
						float d = Vector3.Distance(transform.position, g.transform.position);
						if (d < dist)
						{
							dist = d;
							col = (g.GetComponent(typeof(genTilesPorta)) as genTilesPorta).color;
						}
					}
					
					
					// Past 5 units, the colour becomes a blend of every coloured door weighted by
					// dist / (1.5 d): the nearest door counts about 0.67, and one twice as far
					// about 0.33.
					if (dist > 5) {
						col = new Color(0,0,0);
						foreach (GameObject g in portes)
						{
							float d = Vector3.Distance(transform.position, g.transform.position);
							Color colPorta = (g.GetComponent(typeof(genTilesPorta)) as genTilesPorta).color;
							if (colPorta.r > 0.01f || colPorta.g > 0.01f || colPorta.b >= 0.01f)
							col += colPorta * dist/(d*1.5f);
						}	
					}
					
				
					
					gameObject.SendMessage("setColor", col);
			 		
					
					// Generate new tiles (layers)
					int startingGeneration = 8;
					GameObject insT = null;

					for (float i = 2; i <= startingGeneration; i+=2)
					{
						// With float i, the front rows of 2, 4, 6, 8 tiles sit 3, 2, 1, 0 widths
						// ahead, and the back rows sit 4, 3, 2, 1 widths behind; each row starts
						// i/2 - 1 widths left.
						Vector3 posTile = transform.position + (transform.forward * tile.transform.localScale.x * ((startingGeneration-i)/2)) - (transform.right * tile.transform.localScale.x * (i/2 -1));
						
						for (int j = 0; j < i; j++)
						{
							// A tile is spawned only where a ray cast down from 2 units above
							// finds nothing within 7 units (20 for the back rows). An existing
							// tile found there is recoloured instead.
							if (!Physics.Raycast(posTile + transform.right * tile.transform.localScale.x * j + new Vector3(0, 2, 0), -prota.transform.up, out hit, 7))
							{
								insT = (GameObject)Instantiate(tile, posTile + transform.right * tile.transform.localScale.x * j + new Vector3(0, Random.Range(-5.0f, -1.0f), 0), transform.rotation);
								insT.SendMessage("setColor", col);
								(insT.GetComponent(typeof(tileMovement)) as tileMovement).portaTile = false;
							}
							else if (hit.collider.tag == "tile")  hit.collider.SendMessage("setColor", col);
						}
						
						posTile = transform.position - (transform.forward * tile.transform.localScale.x * (1 + (startingGeneration-i)/2)) - (transform.right * tile.transform.localScale.x * (i/2 -1));
						for (int j = 0; j < i; j++)
						{
							if (!Physics.Raycast(posTile + transform.right * tile.transform.localScale.x * j + new Vector3(0, 2, 0), -prota.transform.up, out hit, 20))
							{
								insT = (GameObject)Instantiate(tile, posTile + transform.right * tile.transform.localScale.x * j + new Vector3(0, Random.Range(-5.0f, -1.0f), 0), transform.rotation);
								insT.SendMessage("setColor", col);
								(insT.GetComponent(typeof(tileMovement)) as tileMovement).portaTile = false;
							}
							else if (hit.collider.tag == "tile")  hit.collider.SendMessage("setColor", col);
						}
					}
				}
			}
		}
		
		virtual public void setColor(MoebColor col)
		{
			// Porta tiles ignore palette colours, and enum values without a case leave the colour
			// unchanged.
			if (portaTile) return;
			
			switch (col)
			{
			case MoebColor.red:		transform.GetChild(0).renderer.material.SetColor("_Color", new Color(245.0f / 255.0f,33.0f / 255.0f,17.0f /255.0f)); break;
			case MoebColor.green:	transform.GetChild(0).renderer.material.SetColor("_Color", new Color(52.0f / 255.0f,234.0f / 255.0f,85.0f /255.0f)); break;
			case MoebColor.blue:	transform.GetChild(0).renderer.material.SetColor("_Color", new Color(35.0f / 255.0f,71.0f / 255.0f,249.0f /255.0f)); break;
			case MoebColor.yellow:	transform.GetChild(0).renderer.material.SetColor("_Color", new Color(242.0f / 255.0f,199.0f / 255.0f,36.0f /255.0f)); break;
			}
		}

		virtual public void setColor(Color col)
		{
			// A porta tile that already has a door colour keeps it. Otherwise the method emits 10
			// particles in the new colour and applies that colour fully opaque.
			if (portaTile && !portaColor.Equals(new Color(0,0,0))) return;
			particleSystem.startColor = col;
			particleSystem.Emit(10);
			transform.GetChild(0).renderer.material.color = col;
			// Maximize alpha so it's shinier?
			Color opaque = transform.GetChild(0).renderer.material.color;
			opaque.a = 1.0f;
			transform.GetChild(0).renderer.material.color = opaque;
		}
		
		virtual public void changeAlpha(float alpha)
		{
			Color faded = transform.GetChild(0).renderer.material.color;
			faded.a = alpha;
			transform.GetChild(0).renderer.material.color = faded;
		}
		
		virtual public void setPortaColor(Color col)
		{
			// The nested conditions reduce to: the colour changed and all three channels are below
			// 0.1. Only then do particles fire, while the colour is always stored and applied
			// opaque.
			if (!portaColor.Equals(col))
			if (col.r >= 0.9f || col.r <= 0.1f)
			if (col.g >= 0.9f || col.g <= 0.1f)
			if (col.b >= 0.9f || col.b <= 0.1f)
			if (col.r < 0.1f && col.g < 0.1f && col.b < 0.1f)
			{
				particleSystem.startColor = col * 0.9f;
				particleSystem.Emit(10);
			}
			portaColor = col;
			transform.GetChild(0).renderer.material.color = col;
			// Maximize alpha so it's shinier?
			Color opaque = transform.GetChild(0).renderer.material.color;
			opaque.a = 1.0f;
			transform.GetChild(0).renderer.material.color = opaque;
		}
		
		virtual public void disablePortaColor()
		{
			portaColor = new Color(0,0,0);
		}
}
