using UnityEngine;

[System.Serializable]
public class animNPC : MonoBehaviour {
	
	private GameObject prota;
	private GameObject text;
	private GameObject porta;
	
	/// <summary>
	/// Expects a "text" child and the door as the first child of the parent.
	/// </summary>
	public void Start () {
		prota = GameObject.Find("Prota");
		text = transform.Find("text").gameObject;
		porta = transform.parent.GetChild(0).gameObject;
		
	}

	public void Update () {
		transform.LookAt(prota.transform);

		Quaternion rotation = transform.rotation;
		Vector3 angles = rotation.eulerAngles;
		// The X angle is fixed at 230 after LookAt, so only yaw follows the player.
		angles.x = 230;
		rotation.eulerAngles = angles;
		transform.rotation = rotation;

		Vector3 position = transform.position;
		// Hovers between 0.3 and 0.6 of the door height above the door, with a 1.2 s bob period.
		position.y = porta.transform.position.y + porta.transform.localScale.y*0.3f + Mathf.PingPong (Time.time/2, 0.3f);	
		transform.position = position;
		
		
		// Text shows only when the player is within 5 units and is idle, running or reaching for a
		// knob; it hides once a door starts to open.
		if(Vector3.Distance(prota.transform.position, transform.position) < 5 && prota.GetComponent<protaMovement>().state <= CubemanAnim.openDoor)
			text.renderer.active = true;
		else
			text.renderer.active = false;
		
		text.transform.position = transform.position + new Vector3(0, transform.localScale.y*2, 0);
		text.transform.up = Vector3.up;
		// Text faces along the door's local Z, toward the player's side of the door.
		text.transform.forward = -porta.transform.TransformDirection(new Vector3(0, 0, porta.transform.InverseTransformPoint(prota.transform.position).z).normalized);
		
	}
}
