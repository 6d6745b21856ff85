/*
 * Keeps a bounded stack of the cube colors the player carries and draws it on screen, growing
 * entries in when pushed and shrinking them out when popped. Push, Pop and OnGUI share popState
 * and animTime: a popped entry stays in the stack until its shrink ends or the next Push or Pop
 * removes it. Have and RemoveNCubes let other code test for and take out several cubes of one
 * color.
 */
using UnityEngine;
using UnityScript.Lang;

public class MochilaCubes : MonoBehaviour {
    public Array stack;
    public int tammax;
    public Texture[] moebCubeImg;
    private float animTime;
    private float scale;
    private bool popState;
	private float vel;

	private bool obj;
	private MoebColor nextColor;

	public Texture objInfo;


    public MochilaCubes(){
        this.stack = new Array();
        this.tammax = 1;
        this.animTime = -1;
		this.vel = 2;
    }
    /// <summary>
    /// A Push during a pending pop first removes the shrinking entry, so it never shows again under
    /// the new one.
    /// </summary>
    public virtual void Push (System.Object o) {
        if (popState)
            this.stack.Pop();
       this.stack.Push(o);
        animTime = Time.time;
        popState = false;
    }
    
    /// <summary>
    /// Pop runs in two phases. The first call only starts the shrink animation and returns the top,
    /// which stays in the stack. The entry is removed later in OnGUI, or at the next Pop or Push if
    /// the animation is still running; Size does not count it meanwhile.
    /// </summary>
    public virtual object Pop () {
        if (this.stack.length == 0) {
            return null;
        }
        animTime = Time.time;
        if (popState) 
            this.stack.Pop();
        popState = true;
        return this.stack[(this.stack.length - 1)];
    }
    
	public virtual object GetTop () {
        return this.stack[(this.Size() - 1)];
    }
    
	public virtual int Size () {
        return popState ? this.stack.length - 1 : this.stack.length;
    }
    
    public virtual int getTamMax () {
        return this.tammax;
    }
    
    public virtual void IncrementarTamMax (int inc) {
        this.tammax += inc;
    }
    
    public virtual void SetTamMax (int max) {
        this.tammax = max;
    }
    
    /// <summary>
    /// Uses the raw length, so an entry still shrinking after Pop counts toward the limit.
    /// </summary>
    public virtual bool IsFull () {
        return (this.stack.length >= this.tammax);
    }
    
    public virtual bool Have (MoebColor col, int num) {
        int n_times = 0;
        for (int i = 0; i < this.stack.Count; i++) {
            MoebColor color = (MoebColor)this.stack[i];
            if ((color == col)) {
                n_times++;
            }
        }
        return (n_times >= num);
    }
    
    public virtual void RemoveNCubes (MoebColor col, int num) {
        int n_times = 0;
        // Removes the first num matches from the bottom of the stack up; stepping i back re-checks
        // the element that slid into the freed slot.
        for (int i = 0; (i < this.stack.Count && n_times<num); i++) {
            MoebColor color = (MoebColor)this.stack[i];
            if (color == col) {
                n_times++;
                this.stack.RemoveAt(i);
				i-=1;
            }
        }
    }
    
    public virtual void Start () {
        // Integer Random.Range excludes the upper bound, so the pick is a valid texture index.
        this.nextColor = (MoebColor)Random.Range(0, this.moebCubeImg.Length);
    }

    public virtual void OnGUI () {
        float x = 10;
        
		// Sizes follow screen width: at 1000 pixels an icon is 50, the gap 3, and the pulse swings
		// between 0 and 3.
		int tam = (int)(Screen.width*0.05f);
		int tamGap = (int)(Screen.width*0.05f*0.06f);
		float scalePP = Mathf.PingPong(Time.time*20, tamGap);
		float sobreTam = 0;
		// When obj is set, an info panel twice the icon size and the next color's icon are drawn
		// first, moving the stack right by 1.2 icons.
		if(obj){
			sobreTam = tam*2;
			GUI.DrawTexture(new Rect(x-(sobreTam*0.2f),10-(sobreTam*0.1f),sobreTam,sobreTam),objInfo);
			GUI.DrawTexture(new Rect(x+(sobreTam*0.05f),10+(sobreTam*0.07f),tam,tam),this.moebCubeImg[(int)this.nextColor]);
			x += sobreTam*0.6f;
		}
		
        if (popState) {
            // With vel 2 the grow and the shrink each take half a second; the popped entry is
            // removed once it is 0.2 pixels or smaller.
            this.scale = Mathf.Lerp(tam, 0, (Time.time - animTime)*vel);
            if ((this.scale <= 0.2f)) {
                this.stack.pop();
                popState = false;
            }
        }
        else {
            this.scale = Mathf.Lerp(0, tam, (Time.time - animTime)*vel);
        }
        // The top of the stack is drawn leftmost and is the only entry that animates and pulses;
        // the rest are drawn at full size.
        for (int i = (this.stack.length-1); i >= 0; i--) {
            
			if ((i == (this.stack.length-1))) {
                if (scale >= tam) {
					GUI.DrawTexture(new Rect(x+tam/2-(tam+scalePP)/2,10+(sobreTam*0.07f)+tam/2-(tam+scalePP)/2,tam+scalePP,tam+scalePP), this.moebCubeImg[((int)(this.stack[i]))]);
                	x += (tam + tamGap);
				}
				else {
					GUI.DrawTexture(new Rect(x+tam/2-(scale+scalePP)/2,10+(sobreTam*0.07f)+tam/2-(scale+scalePP)/2,scale+scalePP,scale+scalePP), this.moebCubeImg[((int)(this.stack[i]))]);
					x += (scale + scalePP);
				}
				
			}
			else {
				GUI.DrawTexture(new Rect(x,10+(sobreTam*0.07f),tam,tam), this.moebCubeImg[((int)(this.stack[i]))]);
				x += (tam + tamGap);
			}
			
        }
    }
}
