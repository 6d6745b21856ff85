/*
 * Draws the backpack HUD. An optional objective icon shows nextColor, followed by the bag's
 * colours from newest to oldest. The newest cube grows in after an add and shrinks away after a
 * pop. Keys U, I, O and P add colours, K pops, and L draws a new nextColor. OnGUI finishes each
 * pop by removing the shrunken cube.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class motxillaGUI : MonoBehaviour {
	public Texture[] moebCubeImg;
	
	private List<MoebColor> bag = new List<MoebColor>();
	private float animTime = -1; 
	
	private float scale;
	private bool popState = false;
	private float vel = 2f;
	
	private bool obj = true;
	public Texture objInfo; 
	
	private MoebColor nextColor; 
	
	
	public void Start () {
		// The index is cast to MoebColor, so the textures must follow the enum's order.
		nextColor = (MoebColor) Random.Range(0, moebCubeImg.Length);
	}

	public void Update () {
		if(Input.GetKeyDown(KeyCode.U))
		{
			addCube(MoebColor.blue);
		}else if(Input.GetKeyDown(KeyCode.I)){
			addCube(MoebColor.yellow);
		}else if(Input.GetKeyDown(KeyCode.O)){
			addCube(MoebColor.red);
		}else if(Input.GetKeyDown(KeyCode.P)){
			addCube(MoebColor.green);
		}else if(Input.GetKeyDown(KeyCode.K)){
			pop();
		}else if(Input.GetKeyDown(KeyCode.L)){
			nextColor = (MoebColor) Random.Range(0, moebCubeImg.Length);
		}
		
	}
	
	public void addCube(MoebColor color){
		bag.Add(color);
		animTime = Time.time;
		popState = false;
	}
	
	/// <summary>
	/// The first pop only starts the shrink, and OnGUI removes the cube later. A second pop during
	/// the shrink removes the last cube at once and restarts the shrink for the new last one.
	/// </summary>
	public void pop(){
		if(bag.Count==0) return;
		animTime = Time.time;
		if(popState){
			bag.RemoveAt(bag.Count-1);
		}
		popState = true; 
	}
	
	public void initialize(MoebColor[] cubs){
		bag.AddRange(cubs);
	}
	
	public void addNoAnim(MoebColor color){
		bag.Add(color);
	}
	
	public void OnGUI(){
		float x = 10;
		int w = (int)(Screen.width * 0.05f); 
		int space = (int)(Screen.width * 0.05f * 0.06f);
		float fBounceAmount = Mathf.PingPong(Time.time*20,space);
		float objW = 0f;
		
		if(obj){
			objW = w * 2;
			GUI.DrawTexture (new Rect(x-objW*0.2f,10-objW*0.1f,objW,objW),objInfo);
			GUI.DrawTexture (new Rect(x+objW*0.05f,10+objW*0.07f,w,w),moebCubeImg[(int)nextColor]);
			x += objW*0.6f;
		}
		
		if(popState){
			// Lerp clamps t to 0–1, so at vel 2 each grow or shrink takes 0.5 s. On a
			// 1000-pixel-wide screen, w is 50 and space is 3.
			scale = Mathf.Lerp(w, 0, (Time.time-animTime)*vel);
			// Below 0.2 the cube is treated as gone and removed, ending the pop.
			if(scale<=0.2f){
				if(bag.Count > 0)
					bag.RemoveAt(bag.Count-1);
				popState = false;
			}
		}else{
			scale = Mathf.Lerp(0, w, (Time.time-animTime)*vel);
		}
		
		for (int i = bag.Count-1; i>=0 ; i--) {
			if(i == bag.Count-1){
				// Only a fully grown newest cube bounces, by up to space pixels, around its own
				// centre.
				if(scale>=w){
					GUI.DrawTexture (new Rect(x+w/2-(w+fBounceAmount)/2,10+objW*0.07f+w/2-(w+fBounceAmount)/2,w+fBounceAmount,w+fBounceAmount),moebCubeImg[(int)bag[i]]);
					x += w+space;
				}
				else{
					GUI.DrawTexture (new Rect(x+w/2-(scale+fBounceAmount)/2,10+objW*0.07f+w/2-(scale+fBounceAmount)/2,scale,scale),moebCubeImg[(int)bag[i]]);
					// During the animation, the next cube is placed right after the current size,
					// so older cubes slide as it grows or shrinks.
					x += scale + fBounceAmount;
				}
			}
			else{
				
				// Older cubes are drawn at full size with no bounce, each advancing by w+space.
				GUI.DrawTexture (new Rect(x,10+objW*0.07f,w,w),moebCubeImg[(int)bag[i]]);
				x += w+space;
			}
		}
	}
}
