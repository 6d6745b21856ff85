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

}
