/*
 * Orbits the camera around its parent with the mouse. Each frame it restarts from the parent's
 * position, applies pitch and yaw, then backs off distcam units along its view. The scroll wheel
 * sets the distance and vertical movement sets the pitch.
 */
using UnityEngine;

[System.Serializable]
public class camSelector : MonoBehaviour {
	public float distcam = 8f;
	public float velWheel = 3f;
	public float velMovement = 2f;
	
	/// <summary>
	/// These are the pitch limits in degrees. Each frame, rot is clamped between them.
	/// </summary>
	private float minRot = 15;
	private float maxRot = 50;
	private float rot;
	
	public void Start()
	{	Screen.lockCursor = true;	}
	
	public void Update ()
	{
		float desplx = Input.GetAxis("Mouse X");
		float desply = Input.GetAxis("Mouse Y");
		
		float wheel = Input.GetAxis("Mouse ScrollWheel");
		
		distcam -= wheel * velWheel;
		// Zoom is clamped to between 1.3 and 40 units from the parent.
		if(distcam<1.3f) distcam = 1.3f;
		if(distcam> 40) distcam = 40;
		
		rot -= desply * velMovement;
		rot = Mathf.Clamp(rot, minRot, maxRot);
		
		// Starting from the parent each frame stops the translation from building up across
		// frames.
		transform.position = transform.parent.position;
		Quaternion rotation = transform.rotation;
		Vector3 angles = rotation.eulerAngles;
		angles.x = rot;
		rotation.eulerAngles = angles;
		transform.rotation = rotation;
		// Yaw turns about world up, so it doesn't depend on the pitch set just above.
		transform.RotateAround (transform.position, Vector3.up, desplx * velMovement);
		transform.Translate (0, 0, -distcam);
	
	}
}
