/*
 * Drives the player character: camera-relative WASD walking and a timed door sequence that leads
 * to the next scene. openDoor snaps the cubeman model onto a door and starts a clock. Update then
 * swings the door, plays a faint at three seconds, keeps swinging until four seconds or 80
 * degrees, and at five seconds calls GoToMoebWorld. That method builds the next puzzle from the
 * door's portaNextPuzzle data and raises a flag, after which Update loads the next scene once the
 * fade ends.
 */
using UnityEngine; 
[System.Serializable]
public class protaMovement : MonoBehaviour
{		float vel = 5;
		float velPorta = 40;
		public CubemanAnim state = CubemanAnim.idle;

		GameObject cubeman;
		GameObject door;

		/// <summary>
		/// Time the door sequence started; -1 means not started. openDoor returns early otherwise,
		/// so the sequence runs once.
		/// </summary>
		float iniAnimDoor = -1;
		public Texture[] textures;

		/// <summary>
		/// Degrees the door has turned since the faint began; the loadLevel phase resets it to zero
		/// every frame.
		/// </summary>
		float rot;
		
		bool wantToGoToMoeb;
		
		virtual public void Start()
		{
			NextLevelSelection nls = (NextLevelSelection) FindObjectOfType(typeof(NextLevelSelection));
			nls.LoadThings();
			
			NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle));
			np.gameObject.guiText.enabled = false;
			
			cubeman = transform.FindChild("cubeman").gameObject;
			cubeman.transform.FindChild("Box001").renderer.material.mainTexture = textures[0];
		}
		
		virtual public void GoToMoebWorld()
		{
			NextLevelSelection nls = (NextLevelSelection) FindObjectOfType(typeof(NextLevelSelection));
			nls.SaveThings();
			
			tuneNextLevel tnext =  (tuneNextLevel)(FindObjectOfType(typeof(tuneNextLevel)));
			// door is set only by openDoor, so this runs after the door sequence has begun.
			portaNextPuzzle portaInfo = (portaNextPuzzle) door.GetComponent(typeof(portaNextPuzzle));

			tnext.CreateNextPuzzle(portaInfo.difficulty,portaInfo.kindOfLevel);

			
			NextPuzzle np = (NextPuzzle)FindObjectOfType(typeof(NextPuzzle));
			np.gameObject.guiText.enabled = true;
			
			// Overrides the 50 tiles set by CreateNextPuzzle with an integer from 30 to 49, since
			// the integer overload excludes its upper bound.
			np.pi.ntiles = Random.RandomRange(30,50);
			wantToGoToMoeb = true;
			
		}
	
		virtual public void Update()
		{
			if(wantToGoToMoeb)
			{			
				NextLevelSelection nls = (NextLevelSelection) FindObjectOfType(typeof(NextLevelSelection));
				// Waits for NextLevelSelection to clear fade_in before loading the next scene in
				// build order.
				if(!nls.fade_in)	Application.LoadLevel(Application.loadedLevel + 1);
			}
			else{
			if (state == CubemanAnim.nextLevel)
			{
				if (Time.time - iniAnimDoor > 5) {
					// Fade..nextLevel
					GoToMoebWorld();
				}

				// After four seconds or 80 degrees of turn, the door stops moving; the five-second
				// check above still runs first.
				if (Time.time - iniAnimDoor > 4 || Mathf.Abs(rot) > 80) return;
				// cancelar animación de cubeman para que haga lo que queramos con la puerta (y progenitor en la jerarquía)
				cubeman.transform.parent = transform;
				// Speed grows with elapsed time while keeping its sign. For example, at 3.5 s and
				// 60 fps, 200 × 3.5 / 60 ≈ 11.7 degrees per second is added each frame.
				velPorta += 200 * (Time.time - iniAnimDoor) * Time.deltaTime * Mathf.Sign(velPorta);
				rot += velPorta * Time.deltaTime;
				// Turns about the door's up axis through a point a quarter of its x scale toward
				// its left, which acts as the hinge.
				door.transform.RotateAround(door.transform.position - door.transform.right*door.transform.localScale.x/4, door.transform.up, velPorta * Time.deltaTime);
				
			}
			else if (state == CubemanAnim.loadLevel)
			{
				// Three seconds in, the model faints and the nextLevel phase takes over the door.
				if (Time.time - iniAnimDoor > 3) {
					cubeman.animation.CrossFade("faint");
					state = CubemanAnim.nextLevel;
				}
				else velPorta += 200 * (Time.time - iniAnimDoor) * Time.deltaTime * Mathf.Sign(velPorta);
				rot = 0;
				door.transform.RotateAround(door.transform.position - door.transform.right*door.transform.localScale.x/4, door.transform.up, velPorta * Time.deltaTime);
			}
			else
			{
				// Camera forward is flattened onto the ground plane, so looking up or down does
				// not change walking speed.
				Vector3 direction = Camera.main.transform.forward;
				direction.y = 0;
				direction.Normalize();
				CubemanAnim newState = CubemanAnim.idle;
				
				Vector3 dir = Vector3.zero;
				
				if (Input.GetKey(KeyCode.W))
				{
					dir = dir + (direction * vel * Time.deltaTime);
					transform.Translate(direction * vel * Time.deltaTime);
					newState = CubemanAnim.run;
				}
				else if (Input.GetKey(KeyCode.S))
				{
					dir = dir - (direction * vel * Time.deltaTime);
					transform.Translate(direction * -vel * Time.deltaTime);
					newState = CubemanAnim.run;
				}
			
				Vector3 direction2 = Camera.main.transform.right;
				direction2.y = 0;
				direction2.Normalize();
				if (Input.GetKey(KeyCode.A))
				{
					dir = dir - (direction2 * vel * Time.deltaTime);
					transform.Translate((-vel * Time.deltaTime) * direction2);
					newState = CubemanAnim.run;
				}
				else if (Input.GetKey(KeyCode.D))
				{
					dir = dir + (direction2 * vel * Time.deltaTime);
					transform.Translate((vel * Time.deltaTime) * direction2);
					newState = CubemanAnim.run;
				}
			
				// Holding E replaces any run state. Because animations change only on a state
				// change, toKnob plays once per press.
				if (Input.GetKey(KeyCode.E)) {
					newState = CubemanAnim.openDoor;
				}

				if (newState != state)
				{
					state = newState;
					switch (state)
					{
						case CubemanAnim.openDoor: { cubeman.animation.Play("toKnob"); break; }
						case CubemanAnim.idle: { cubeman.animation.CrossFade("idle"); break; }
						case CubemanAnim.run: { cubeman.animation.CrossFade("run"); break; }
					}
				}
				
				// if moving, look in that direction
				if (dir != Vector3.zero) cubeman.transform.forward = dir.normalized;
			}
			}
		}
	
		virtual public void openDoor(GameObject porta)
		{
			if (iniAnimDoor != -1) return;
			
			state = CubemanAnim.loadLevel;
			door = porta;
			// pos is the door-to-model offset in the door's own axes. Its z sign tells which side
			// the player stands on and picks both the swing direction and the fixed pose below.
			Vector3 pos = (door.transform.InverseTransformDirection(door.transform.position - (cubeman.transform.position)));
			
			// Parenting to the door lets the door's rotation carry the model; its world x and z
			// are then snapped to the door's.
			cubeman.transform.parent = porta.transform;
			Vector3 cubemanPos = cubeman.transform.position;
			cubemanPos.x = porta.transform.position.x;
			cubeman.transform.position = cubemanPos;
			cubemanPos = cubeman.transform.position;
			cubemanPos.z = porta.transform.position.z;
			cubeman.transform.position = cubemanPos;
			if (pos.z > 0) {
				velPorta = -velPorta;
				Vector3 localPos = cubeman.transform.localPosition;
				localPos.x = 0.07452011f;
				cubeman.transform.localPosition = localPos;
				localPos = cubeman.transform.localPosition;
				localPos.z = -0.2805905f;
				cubeman.transform.localPosition = localPos;
				Quaternion localRot = cubeman.transform.localRotation;
				Vector3 euler = localRot.eulerAngles;
				euler.y = 41.04f;
				localRot.eulerAngles = euler;
				cubeman.transform.localRotation = localRot;
			}
			else {
				Vector3 localPos = cubeman.transform.localPosition;
				localPos.x = 0.2136736f;
				cubeman.transform.localPosition = localPos;
				localPos = cubeman.transform.localPosition;
				localPos.z = 0.2876103f;
				cubeman.transform.localPosition = localPos;
				Quaternion localRot = cubeman.transform.localRotation;
				Vector3 euler = localRot.eulerAngles;
				euler.y = 223f;
				localRot.eulerAngles = euler;
				cubeman.transform.localRotation = localRot;
			}
			
			cubeman.animation.Play("openDoor");
			
			cubeman.transform.FindChild("Box001").renderer.material.mainTexture = textures[1];
			
			iniAnimDoor = Time.time;
		}
}
