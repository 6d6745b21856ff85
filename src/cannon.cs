using UnityEngine;

public class Cannon : MonoBehaviour {

	public MoebColor cannonColor;
	public int damage = 1;
    public bool activo=true;
	public int preuDisparar=2;
	public GameObject bala_prefab;

	/// <summary>
	/// Stores the colour and tints the child named coloredBand to match.
	/// </summary>
	public void SetColor(MoebColor col){
		cannonColor = col;
		transform.FindChild("coloredBand").renderer.material.color = ColorCube.GetColor (col);
	}

	/// <summary>
	/// The player fires an active cannon by bringing preuDisparar cubes of its colour in the
	/// backpack; the cannon takes them and shoots a bullet of its colour.
	/// </summary>
	public void OnTriggerEnter(Collider col){
		MochilaCubes mochila = (MochilaCubes)FindObjectOfType(typeof(MochilaCubes));
		if (activo && col.tag == "prota" && mochila.Have(cannonColor, preuDisparar)) {
			mochila.RemoveNCubes(cannonColor, preuDisparar);
			GameObject bala = (GameObject)Instantiate(bala_prefab, transform.position, Quaternion.identity);
			((CannonBullet)bala.GetComponent(typeof(CannonBullet))).color = cannonColor;
		}
	}

}
