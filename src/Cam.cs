/*
 * Orbits the parent: each frame the camera jumps to the parent's position, adds mouse yaw and
 * pitch to its rotation, then backs off distcam along its view axis; the wheel sets distcam within
 * 1.3 to 40.
 */
using UnityEngine;

public class Cam : MonoBehaviour {
	public float distcam = 8;
	public float velWheel = 3;
	public float velMovement = 2;

	// Use this for initialization
	void Start () {
		// Locks the cursor so the mouse axes steer the orbit.
		Screen.lockCursor = true;
	}
	
	// Update is called once per frame
	void Update () {
		float mouseX = Input.GetAxis ("Mouse X");                                             
		float mouseY = Input.GetAxis ("Mouse Y");
		float mouseWheel = Input.GetAxis ("Mouse ScrollWheel");
		distcam -= mouseWheel*velWheel;
		if (distcam < 1.3f)  {
			distcam = 1.3f;
		}
		if (distcam > 40) {
			distcam = 40;
		}
		transform.position = transform.parent.position;
		transform.Rotate (new Vector3 (0, mouseX*velMovement, 0));
		transform.Rotate (new Vector3 (-mouseY*velMovement, 0, 0));
		transform.Translate (0, 0, -distcam);
	}
}
