/*
 * Controls the player on the ring of tiles with one coordinate, pos_lin: values below ncubes*lado
 * lie on one side and values above on the other. Update reads movement keys and action buttons,
 * then RotacioPosicio wraps pos_lin and rejects moves with a height difference over one. It also
 * advances whichever action is active: a step (salt), placing a backpack cube under the feet
 * (posarcub), grabbing a neighbouring cube (agafacub) or a pound (copdecul), which strikes a stack
 * in OnTriggerStay. Movement input is ignored while any action runs. Win and Lose play an
 * animation and, three seconds later, fade back to the previous scene.
 */
using UnityEngine;

public class ColocaProta : MonoBehaviour {
	public PuzzleInfo pi;

	public float vel = 10;
	public float height_volar=2;
	public float height_terra;
	public GameObject cubo;
	public  GameObject model;
	public GameObject brazo;
	CreateMoeb cm;
	public float pos_lin; //varía de 0 a 2*ncubes*lado
	
	//FEM
	private bool copdecul;
	/// <summary>
	/// Seconds since the pound began; it grows in RotacioPosicio and must reach 0.18 before
	/// OnTriggerStay counts a hit.
	/// </summary>
	private float copdecul_temps;
	
	//salt
	public bool right = true;
	private bool salt;
	private float temps_salt;
	private int ncuadres_salt;
	
	//posarcub
	private bool posarcub;
	private bool posarcub_hesaltat;
	private bool cubposat;
	private float temps_posarcub;
	
	private bool atravesable = true;
	
	//CORRE
	private bool corre = false;

	//agafacub
	private bool agafacub;
	private float temps_agafacub;

	private bool lost;
	private bool won;

	/// <summary>
	/// Static, so it outlives the scene; Start sets it back to 9000 for each level.
	/// </summary>
	[System.NonSerialized]
	public static float score = 9000;
	[System.NonSerialized]
	public static bool hasFetLinea = false;

	public AudioClip[] sounds;
	public float temp_sonido;
	public float temp_sonido_dos;

	public int sound_count_bloque;
	public float cont_sonidos_bloque;

	public GUIText segonsText;

	private float old_pos;
	private int old_tile;

	private tileList tl;

	public float seconds_won;

	private bool wantToGoToStageSelect;
	private bool esc_pressed;

	public MochilaCubes mochilaCubes;

	void Start () {
		pi = ((NextPuzzle)FindObjectOfType(typeof(NextPuzzle))).pi;
		cm = (CreateMoeb) GameObject.Find("CreateMoeb").GetComponent(typeof (CreateMoeb));
		tl = (tileList)FindObjectOfType (typeof(tileList));
		mochilaCubes = (MochilaCubes)FindObjectOfType (typeof(MochilaCubes));
		score = 9000;
		hasFetLinea = false;
		NextLevelSelection nls = (NextLevelSelection)FindObjectOfType (typeof(NextLevelSelection));
		nls.fade_out = true;
	}

	public void ReprodSonido(AudioClip audio){
		// A fresh AudioSource for each sound lets clips overlap; each one is destroyed one second
		// after its clip ends.
		AudioSource source = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		source.clip = audio;
		source.Play ();
		Destroy (source, audio.length + 1);
	}

	public void ReturnToStageSelection(){
		NextLevelSelection nls = (NextLevelSelection)FindObjectOfType (typeof(NextLevelSelection));
		// Update sees wantToGoToStageSelect and loads the scene once the fade clears fade_in.
		nls.fade_in = true;
		wantToGoToStageSelect = true;
	}

	public void RotacioPosicio(){
		// Wraps one period: with ncubes 10 and lado 1 the range is 0 to 20, so -0.3 becomes 19.7
		// and 20.5 becomes 0.5.
		if (pos_lin<0) pos_lin=pos_lin+cm.ncubes*cm.lado*2;
	    if (pos_lin>=2*cm.ncubes*cm.lado) pos_lin=pos_lin-2*cm.ncubes*cm.lado;
		this.transform.rotation = cm.GetRotProta(pos_lin);
		bool top = cm.AreWeInTop(pos_lin);
		float rpos_lin = cm.ArreglarPoslin(pos_lin); 
		int numcub = (int)(rpos_lin/cm.lado);
		if(old_tile != numcub){
			// A difference over one undoes the move by restoring old_pos and old_tile; any other
			// nonzero difference, negative ones included, starts a step whose size is the absolute
			// value of dif.
			int dif=tl.GetDiferenciaAltura(old_tile,numcub,top);
			if(dif>1){
				atravesable=false;
				pos_lin=old_pos;
				numcub=old_tile;
				
			}else if(dif!=0){
				
				atravesable=true;
				salt=true;
				temps_salt=0;
				
				ncuadres_salt=dif;
				if(ncuadres_salt!=-1) model.animation.CrossFade("jump", 0.15f, PlayMode.StopAll);
				if(ncuadres_salt<0)ncuadres_salt=-ncuadres_salt;
			}else atravesable = true;
			
		}
		old_tile=numcub;
		old_pos=pos_lin;
		if(atravesable){
			tileCube tile = (tileCube)cm.cubes[numcub].GetComponent (typeof(tileCube));
			height_terra = tile.cubeHeigth;
			int num_cubs=0;
			if(!top) num_cubs=tile.getNumCubsTop();
			else num_cubs=tile.getNumCubsBot();
			if (copdecul){
				copdecul_temps+=Time.deltaTime;
			}else{
			if(salt){
				// The target is the tile's base raised by the stack height plus 0.1.
				Vector3 pos_final = cm.GetPosProta(pos_lin) + transform.up*height_terra *num_cubs + transform.up*0.1f  - transform.position; 
				temps_salt+=Time.deltaTime;
				// For the first 0.4 seconds the step also carries the player forward at a fifth of
				// vel.
				if(temps_salt<0.4f){
					if(right)pos_lin=pos_lin + vel*Time.deltaTime/5;
					else pos_lin=pos_lin - vel*Time.deltaTime/5;
						
				}
					
				// Speed is added toward the target only while it is below 4; the step ends within
				// ncuadres_salt*0.04 of the target, which is 0.08 for two levels.
				if(pos_final.magnitude> ncuadres_salt*0.04f) {
					if(rigidbody.velocity.magnitude < 4)
						rigidbody.velocity = rigidbody.velocity + pos_final.normalized * Time.deltaTime * 50.0f;
				}else{
					salt=false;
					model.animation.Play("idle");
					rigidbody.velocity=new Vector3(0,0,0);
					
				}
				
			}else if(posarcub){
				temps_posarcub+=Time.deltaTime;
				if (!cubposat) brazo.transform.GetChild(0).localScale -= new Vector3(1, 0.4f, 1) * 0.5f * Time.deltaTime;
				// At 0.2 s the player hops up at speed 10; at 0.3 s the held cube is destroyed and
				// ColocarCuboDebajo places the real one. Each of these happens once, guarded by
				// its flag.
				if(temps_posarcub >= 0.2f && !posarcub_hesaltat){
					rigidbody.velocity =transform.up*10;
					posarcub_hesaltat=true;
				}
				if(temps_posarcub>=0.3f && !cubposat ) {
					
					foreach(Transform child in brazo.transform){
						child.parent=null;
						Destroy(child.gameObject);
					}
					
					
					ColocarCuboDebajo();
					
					cubposat=true;
				}
				
				Vector3 pos_final = cm.GetPosProta(pos_lin) + transform.up*height_terra*num_cubs - transform.position; 

				// Placement ends only after the cube is placed and the player has settled within
				// 0.15 of the new height.
				if(pos_final.magnitude> 0.15f) {
					if(rigidbody.velocity.magnitude < 4)
						rigidbody.velocity = rigidbody.velocity + pos_final.normalized * Time.deltaTime * 50.0f;
				}else if(cubposat){
					temps_posarcub=0;
					posarcub=false;
					cubposat=false;
					posarcub_hesaltat=false;
						foreach(Transform child in brazo.transform){
							child.parent=null;
							Destroy(child.gameObject);
						}
				}
			}else if(agafacub){
				temps_agafacub+=Time.deltaTime;
				if(brazo.transform.childCount>0) brazo.transform.GetChild(0).localScale -= new Vector3(1, 0.4f, 1) * 0.5f * Time.deltaTime;
				// After half a second the shrinking grabbed cube is destroyed and the grab ends.
				if(temps_agafacub>=0.5f){
					if(brazo.transform.childCount>0) Destroy( brazo.transform.GetChild(0).gameObject);
					agafacub=false;
					temps_agafacub=0;
				}
			}else{
				
				transform.position = cm.GetPosProta(pos_lin) +transform.up*height_terra*num_cubs + transform.up*0.1f;
			}
			}
			
		}
		// Reset on every call so a rejected move blocks only the frame it happens on.
		atravesable=true;
	}

	public void Win(){
		print ("you win!");
		// Win runs every frame while pi.Win() holds: the first call plays victory, and later calls
		// count seconds_won and leave after three seconds.
		if(!won) {
			
			model.animation.Play("victory");
			won=true;
		}else{
			seconds_won+=Time.deltaTime;
			if(seconds_won > 3)	ReturnToStageSelection(); 
		}
	}
	
	public void Lose(){
		print ("you lose!");
		
		// Shares seconds_won with Win; defeat plays once and defeatBreath is queued after it.
		if(!lost){
			model.animation.Play("defeat");
			model.animation.PlayQueued("defeatBreath");
		}else{
			seconds_won+=Time.deltaTime;
			if(seconds_won > 3)	ReturnToStageSelection(); 
		}
		lost=true;
	}

	void Update () {
		if (wantToGoToStageSelect) {
			NextLevelSelection nls = (NextLevelSelection)FindObjectOfType (typeof(NextLevelSelection));
			// Waits for the fade to clear fade_in, then loads the scene whose build index is one
			// lower; nothing else in Update runs meanwhile.
			if (!nls.fade_in)
								Application.LoadLevel (Application.loadedLevel - 1);
						return;
		}
		// Backspace latches esc_pressed, so Lose runs on every later frame.
		if (Input.GetKey (KeyCode.Backspace))
			esc_pressed = true;
		if (pi.Win ()) this.Win ();
	    if (pi.Loose () || esc_pressed) this.Lose ();
		if(!salt && !agafacub && !posarcub && !copdecul){ //No em moc si salto
			
			
			if (Input.GetKey("d") && !lost && !won){           //Direcció de giro
				corre=true;
				pos_lin= pos_lin+ vel*Time.deltaTime;
				if(!copdecul){
					temp_sonido -= Time.deltaTime;
					if(model.animation.IsPlaying("idle"))model.animation.CrossFade("run");  //Corre a la dreta
					else model.animation.CrossFadeQueued("run");
				}
				//si giro el tenim que posar dret
				if(!right) {
					// Turning the model 180 degrees flips its facing; right is also read by steps,
					// grabs and the boss.
					model.transform.Rotate(0,180,0);
					right=true;
				}
					
			}else if (Input.GetKey("a") && !lost && !won){ 
				corre=true;
				pos_lin= pos_lin -vel*Time.deltaTime;
				if(!copdecul){
					 temp_sonido -= Time.deltaTime;
					
					if(model.animation.IsPlaying("idle"))model.animation.CrossFade("run");
					else model.animation.CrossFadeQueued("run");
				}
				//si giro el tenim que posar esquerra
				if(right){
					model.transform.Rotate(0,180,0);
					right=false;
				}
			}else{  
				corre=false;
				if(!copdecul){
					if(model.animation.IsPlaying("run"))model.animation.CrossFade("idle");
					else { model.animation.PlayQueued("idle");}
				}
				temp_sonido_dos -= Time.deltaTime;
					
			}
		}
			// Runs every frame, even during actions, because it also advances the active action.
			RotacioPosicio(); //Ens desplaçem
			
			// Actions start only while the player is neither stepping nor running.
			if(!salt && !corre ){
				if((Input.GetKeyDown("space") || Input.GetButtonDown ("Fire1")) && !lost && !won){
					this.CopDeCul ();
				}
				
				if(Input.GetButtonDown("Fire2") && !lost && !won){
					this.CogerCuboLados();
				}
				if(Input.GetKeyDown("s") && mochilaCubes.Size() > 0 && !posarcub && !lost && !won){
					posarcub=true;

					// Shows a cube of the backpack's top colour in the arm; ColocarCuboDebajo
					// later pops that colour.
					GameObject cub=(GameObject)Instantiate(cubo,brazo.transform.position,Quaternion.identity);
					MoebColor color=(MoebColor)mochilaCubes.GetTop();
					ColorCube Ncolor=(ColorCube)cub.GetComponent(typeof(ColorCube));
					Ncolor.setColor(color);
					cub.transform.localScale=new Vector3(1,0.4f,1)*0.6f;
					cub.transform.parent=brazo.transform;
					model.animation.Play("drop");
				}
			}

			if (hasFetLinea) //Toquem qualsevol cosa, borrem el flag de fet línea
				hasFetLinea = false;
			
			cont_sonidos_bloque += Time.deltaTime;
			//Control del numero de sonidos
			if(cont_sonidos_bloque > 0.7f){
				// Resets every 0.7 s, which caps block-break sounds at five per window.
				sound_count_bloque=0;
				cont_sonidos_bloque=0;
			}
		pi.LogicaExtraPorFrame (Time.deltaTime);

	}

	public void CopDeCul(){
		if(!copdecul){
			ReprodSonido(sounds[16]);
			model.animation.Play("push");
			copdecul = true;
		}
	}

	public void ColocarCuboDebajo(){

		if(mochilaCubes.Size() > 0){
			// The adjusted position is truncated to an int before CalculaNumCub.
			int rpos_lin = (int)cm.ArreglarPoslin(pos_lin); 
			int numcub = cm.CalculaNumCub(rpos_lin);
			bool top =  cm.AreWeInTop(pos_lin);
			int numAlturaPlaceHolder = 0;
			//serveix per saber per on posarem consideran un índex 0 en el nostre cub
			tileCube tc = (tileCube)this.tl.tiles[numcub].GetComponent(typeof(tileCube));
			//posem el cub a sota del nostre peu
			if(!top){
				// The new cube goes one past getTopIndex, or at 0 when zeroIndex equals Count.
				numAlturaPlaceHolder = tc.getTopIndex(); 
				numAlturaPlaceHolder ++;
				if(tc.zeroIndex == tc.cubeStack.Count) numAlturaPlaceHolder = 0;
			}
			else{
				// The mirror case: one below getBotIndex, or -1 when zeroIndex is 0.
				numAlturaPlaceHolder = tc.getBotIndex(); 
				numAlturaPlaceHolder --;
				if(tc.zeroIndex == 0) numAlturaPlaceHolder = -1;
			}

			MoebColor c = (MoebColor)mochilaCubes.Pop ();
			
			tc.AddCubePosRel(c,numAlturaPlaceHolder); 
			ReprodSonidoPonerPieza(c);
			// posarcub stays set; RotacioPosicio clears it after the landing.
			posarcub=true;

		}
		
	}
	
	public void CogerCuboLados(){
		
		// A grab needs room in the backpack and no place or grab in progress; otherwise cantDoThat
		// plays.
		if(!mochilaCubes.IsFull() && !posarcub && !agafacub){
			
			int rpos_lin = (int)cm.ArreglarPoslin(pos_lin); 
			int numcub = cm.CalculaNumCub(rpos_lin);
			bool top =  cm.AreWeInTop(pos_lin);
			
			int numAltura=0;
			tileCube tc = (tileCube)this.tl.tiles[numcub].GetComponent(typeof(tileCube));
			
			int mult_height=0;
			
			// numAltura falls back to -1 here when zeroIndex equals Count, or to 0 below when
			// zeroIndex is 0; mult_height is +1 or -1 depending on the side.
			if(!top){
				numAltura = tc.getTopIndex(); 
				if(tc.zeroIndex == tc.cubeStack.Count) numAltura = -1;
				mult_height=1;
			}
			else{
				numAltura = tc.getBotIndex(); 
				if(tc.zeroIndex == 0) numAltura = 0;
				mult_height=-1;
				
			}
			
			int[] fromCub = new int[2];

			// The neighbouring tile is looked up in the facing direction: +1 to the right, -1 to
			// the left.
			if(right){
				fromCub=this.tl.getCubePosition(numcub,numAltura,1,mult_height);
			}else{
				fromCub=this.tl.getCubePosition(numcub,numAltura,-1,mult_height);
			}
			
			
			GameObject c = this.tl.getCubGameObjectRel(fromCub[0],fromCub[1]);
			
			
			MoebColor col = this.tl.getCubRel(fromCub[0],fromCub[1]);
			
			if(col != (MoebColor)(-1)){
				GameObject cubito=(GameObject)Instantiate(cubo,brazo.transform.position,Quaternion.identity);
				ColorCube Ncolor=(ColorCube)cubito.GetComponent(typeof(ColorCube));
				Ncolor.setColor(col);
				cubito.transform.localScale=new Vector3(1,0.4f,1)*0.6f;
				cubito.transform.parent=brazo.transform;
				// The colour enters the backpack before the tile's cube is removed.
				mochilaCubes.Push(col);
				this.tl.removeCubeRel(fromCub[0],fromCub[1],0);
				agafacub=true;
				model.animation.Play("get");
				
			}else model.animation.Play("cantDoThat");
			
		}else model.animation.Play("cantDoThat");
		
		
		
	}
	
	public void OnCollisionEnter(Collision co){
		
		// Any collision cancels the pound, so a hit needs 0.18 s without touching anything.
		if(copdecul) copdecul=false;
		copdecul_temps=0;
		
	}

	public void ReprodSonidoPonerPieza(MoebColor tipo){
		int i_sonido=0;
		
		// Red, green, blue and yellow use sounds 7 to 10; any other value plays sounds[0].
		switch(tipo){
			case MoebColor.red:
				i_sonido = 7;
			break;
			case MoebColor.green:
				i_sonido = 8;
			break;
			case MoebColor.blue:
				i_sonido = 9;
			break;
			case MoebColor.yellow:
				i_sonido = 10;
			break;	
		}

		ReprodSonido(sounds[i_sonido]);
	}

	public void ReprodSonidoDestruirBloque(MoebColor tipo){
		int i_sonido=0;
		
		switch(tipo){
		case MoebColor.red:
			i_sonido = 11;
			break;
		case MoebColor.green:
			i_sonido = 12;
			break;
		case MoebColor.blue:
			i_sonido = 13;
			break;
		case MoebColor.yellow:
			i_sonido = 14;
			break;	
		}

		// At most five break sounds play per 0.7-second window.
		if (sound_count_bloque < 5){
			ReprodSonido(sounds[i_sonido]);
			sound_count_bloque++;
		}	
	}

	public void ReprodSonidoGolpePieza(MoebColor tipo){
		int i_sonido=0;
		
		switch(tipo){
		case MoebColor.red:
			i_sonido = 2;
			break;
		case MoebColor.green:
			i_sonido = 3;
			break;
		case MoebColor.blue:
			i_sonido = 4;
			break;
		case MoebColor.yellow:
			i_sonido = 5;
			break;	
		}
		
		ReprodSonido(sounds [i_sonido]);
	}
	
	public void OnTriggerStay(Collider co){
		if(copdecul && copdecul_temps>=0.18f){
			bool top =false;
			float rpos_lin=pos_lin;
			
			// Finds the side and tile from the raw pos_lin: with ncubes 10 and lado 1, 13.5 is on
			// the top side at tile 3.
			if(pos_lin>= cm.ncubes*cm.lado){
				
				top=!top;
				while(rpos_lin>= cm.ncubes*cm.lado) rpos_lin=rpos_lin- cm.ncubes*cm.lado;
			}
			
			int numcub = (int)(rpos_lin / cm.lado);
			
			tileCube tc = (tileCube)cm.cubes[numcub].GetComponent(typeof(tileCube)); 
			
			if(tc.cubeStack.Count>0){
				MoebColor Ncolor = 0;
				bool vaig_borrar=false;
				// On the top side, if zeroIndex is above 0, it drops by one and entry 0 gives the
				// sound colour. Otherwise, if zeroIndex is below Count, it rises by one and the
				// last entry gives the colour. cubeStack keeps all its entries.
				if(top){
					if(tc.zeroIndex>0){
						Ncolor =((ColorCube)((GameObject)tc.cubeStack[0]).GetComponent(typeof(ColorCube))).getColor();
						vaig_borrar=true;
						tc.zeroIndex=tc.zeroIndex - 1;
					}
				}else{
					if(tc.zeroIndex<tc.cubeStack.Count){ 
						vaig_borrar=true;
						Ncolor = ((ColorCube)((GameObject)tc.cubeStack[tc.cubeStack.Count-1]).GetComponent(typeof(ColorCube))).getColor();
						tc.zeroIndex=tc.zeroIndex + 1;
					}
				}
				if(vaig_borrar)ReprodSonidoGolpePieza(Ncolor);
			}
			
			copdecul=false;
			copdecul_temps=0;
			
		}
	}

	public void donarCub(int col){
		// A negative colour picks one of the four at random; the cube is then shown at 0.7 alpha.
		if (col < 0) col = Random.Range (0, 4);
		switch (col) {
		case 0:
			cubo.renderer.material.SetColor("_Color",ColorCube.GetColor(MoebColor.red));
			break;
		case 1:
			cubo.renderer.material.SetColor("_Color",ColorCube.GetColor(MoebColor.green));
			break;
		case 2:
			cubo.renderer.material.SetColor("_Color",ColorCube.GetColor(MoebColor.blue));
			break;
		case 3:
			cubo.renderer.material.SetColor("_Color",ColorCube.GetColor(MoebColor.yellow));
			break;
		}

		cubo.renderer.enabled = true;
		Color cuboColor = cubo.renderer.material.color;
		cuboColor.a = 0.7f;
		cubo.renderer.material.color = cuboColor;
	}

	/// <summary>
	/// Network entry point that forwards a colour index to donarCub.
	/// </summary>
	[RPC]
	void FesCoses(int color){
		donarCub (color);
	}
	
	void OnGUI(){
		pi.EnGUI ();
	}
}
