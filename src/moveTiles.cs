/*
 * Spawns a diamond of tiles around the object named "Prota" on wake, each sunk a random 1 to 5
 * units. It then scrolls the logo texture up the screen once any key is pressed.
 */
using UnityEngine; 

[System.Serializable]
public class moveTiles : MonoBehaviour
{
	public GameObject tile;
	GameObject prota;
	public Texture logo;
	float posY = Screen.height;
	int radiTiles = 8;
	float vel = 300;
	public GameObject logoGO;
	virtual public void Awake()
	{
		prota = GameObject.Find("Prota");

		for (int i = 2; i <= radiTiles; i+=2)
		{
			// Integer division gives rows of i = 2, 4, 6, 8 tiles. The row of 2 sits 3.5 tile
			// widths ahead and the row of 8 only 0.5, and each row starts 0.5 + i/2 - 1 widths
			// left, so it is centred.
			Vector3 posTile = prota.transform.position + (prota.transform.forward * tile.transform.localScale.x * (0.5f + (radiTiles-i)/2)) - (prota.transform.right * tile.transform.localScale.x * (0.5f + i/2 -1));
			for (int j = 0; j < i; j++)
				Instantiate(tile, posTile + prota.transform.right * tile.transform.localScale.x * j + new Vector3(0, Random.Range(-5.0f, -1.0f), 0), transform.rotation);
				
			posTile = prota.transform.position - (prota.transform.forward * tile.transform.localScale.x * (0.5f + (radiTiles-i)/2)) - (prota.transform.right * tile.transform.localScale.x * (0.5f + i/2 -1));
			for (int j = 0; j < i; j++)
				Instantiate(tile, posTile + prota.transform.right * tile.transform.localScale.x * j + new Vector3(0, Random.Range(-5.0f, -1.0f), 0), transform.rotation);
		}
	}

	virtual public void Update()
	{
		// posY equals Screen.height, just below the visible area, only until the first keypress
		// moves it. After that, the first branch lifts the logo every frame.
		if (posY != Screen.height)
		{
			posY -= Time.deltaTime * vel;
		}
		// comenzar la animación?
		else if (Input.anyKeyDown) {
			posY -= vel * Time.deltaTime;
		}
	}

	virtual public void OnGUI()
	{
		GUI.DrawTexture(new Rect((Screen.width - logo.width) / 2, posY, logo.width, logo.height), logo);
	}
}
