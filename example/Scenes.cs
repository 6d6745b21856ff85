// The engine's part: the prefabs and the four scenes in build order, made as an editor would have
// made them (names, tags and field values that the scripts rely on). Art is blank placeholders.
using UnityEngine;

public static class Scenes
{
	static readonly Vector3 HubStart = new Vector3(29.59619f, 23.30835f, -50);
	// Where each door stands from the hub's start, and its difficulty; door k is TipoPuzzle k.
	static readonly Vector3[] DoorOffsets = {
		new Vector3(0, 0, 16), new Vector3(16, 0, 0), new Vector3(0, 0, -16),
		new Vector3(-16, 0, 0), new Vector3(16, 0, 16), new Vector3(-16, 0, -16) };
	static readonly int[] difficulties = { 2, 1, 2, 2, 2, 2 };
	static readonly Color[] doorColours = { new Color(1, 0.3f, 0.3f), new Color(0.3f, 1, 0.3f), new Color(0.3f, 0.3f, 1),
		new Color(1, 1, 0.3f), new Color(1, 0.3f, 1), new Color(0.3f, 1, 1) };

	static GameObject cube, ringTile, titleTile, plainTile, boss, bullet, cannon, punto, tileSelector;
	static GameObject[] models;
	static Texture[] icons;

	static GameObject Obj(string name, Vector3 scale, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.localScale = scale;
		return g;
	}
	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		return g;
	}
	static T Add<T>(GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }
	static Texture2D Tex(string name, int w, int h) { Texture2D t = new Texture2D(w, h); t.name = name; return t; }
	static Collider Box(GameObject g, Vector3 size, bool trigger = false) { Collider c = Add<Collider>(g); c.size = size; c.isTrigger = trigger; return c; }

	// Makes the prefabs once and registers the four scenes' builders.
	public static void Setup()
	{
		Engine.Reset();
		Engine.Build(MakePrefabs);
		Engine.AddScene(0, "preload", Preload);
		Engine.AddScene(1, "title", Title);
		Engine.AddScene(2, "hub", Hub);
		Engine.AddScene(3, "level", Level);
	}

	static void MakePrefabs()
	{
		icons = new Texture[] { Tex("red", 64, 64), Tex("green", 64, 64), Tex("blue", 64, 64), Tex("yellow", 64, 64) };

		cube = Obj("cube", new Vector3(1, 0.4f, 1));
		Add<Renderer>(cube);
		Add<Renderer>(Child(cube, "model", Vector3.zero));
		Add<ParticleSystem>(cube);
		Box(cube, Vector3.one);
		Add<ColorCube>(cube);

		ringTile = RingTile(false);
		titleTile = RingTile(true);

		plainTile = Obj("tile", new Vector3(1, 0.2f, 1));
		Add<Renderer>(plainTile);
		Box(plainTile, Vector3.one);

		boss = Obj("boss", Vector3.one, "boss");
		Add<Boss>(boss);
		Add<Rigidbody>(boss).useGravity = false;
		Box(boss, Vector3.one);
		Add<Animation>(boss);
		Add<Renderer>(Child(boss, "GeoSphere001", Vector3.zero));

		bullet = Obj("bullet", new Vector3(0.3f, 0.3f, 0.3f));
		Add<CannonBullet>(bullet);
		Add<Rigidbody>(bullet).useGravity = false;
		Box(bullet, Vector3.one, true);

		cannon = Obj("cannon", Vector3.one);
		Add<Cannon>(cannon).bala_prefab = bullet;
		// Reaches from beside the strip, where the cannon stands, to the player running along it.
		Box(cannon, new Vector3(2.5f, 2.5f, 2.5f), true);
		Add<Renderer>(Child(cannon, "coloredBand", Vector3.zero));

		punto = Obj("puntoAlcanzar", Vector3.one, "puntos_alcanzar");
		Add<PuntoAlcanzar>(punto);
		Box(punto, Vector3.one, true);

		models = new GameObject[] { Obj("star", Vector3.one), Obj("gem", Vector3.one), Obj("flag", Vector3.one) };
		foreach (GameObject m in models) Add<Renderer>(m);

		// Two alike floor tile assets that name each other as the tile to lay, so that a laid tile
		// is always cloned from a full-size asset (a reference to its own prefab would point at
		// the clone).
		tileSelector = FloorTile();
		GameObject twin = FloorTile();
		twin.GetComponent<tileMovement>().tile = tileSelector;
		tileSelector.GetComponent<tileMovement>().tile = twin;

		foreach (GameObject p in new[] { cube, ringTile, titleTile, plainTile, boss, bullet, cannon, punto }) Engine.MakePrefab(p);
		foreach (GameObject m in models) Engine.MakePrefab(m);
	}

	static GameObject FloorTile()
	{
		GameObject t = Obj("tileSelector", new Vector3(1, 0.2f, 1), "tile");
		Add<tileMovement>(t);
		Add<Renderer>(Child(t, "face", Vector3.zero));
		Box(t, Vector3.one);
		Add<ParticleSystem>(t);
		return Engine.MakePrefab(t);
	}

	static GameObject RingTile(bool mainScreen)
	{
		GameObject t = Obj("moebcube", new Vector3(1, 0.2f, 1));
		Add<Renderer>(t);
		Box(t, Vector3.one);
		tileCube tc = Add<tileCube>(t);
		tc.cubePrefab = cube;
		tc.cubeHeigth = 0.4f;
		tc.isMainScreen = mainScreen;
		return t;
	}

	static void Preload()
	{
		GameObject np = Obj("NextPuzzle", Vector3.one);
		np.transform.position = new Vector3(0.5f, 0.5f, 0);
		PuzzleInfo pi = new PuzzleInfo();
		pi.prefabPuntoAlcanzar = punto;
		pi.modelosDisponibles = models;
		pi.canon_prefab = cannon;
		pi.boss_prefab = boss;
		pi.tile_prefab = plainTile;
		for (int i = 0; i < pi.numcolors; i++) pi.coloresDisponibles[i] = true;
		pi.generarCubosRandom = true;
		Add<NextPuzzle>(np).pi = pi;
		Add<GUIText>(np);

		Add<NextLevelSelection>(Obj("NextLevelSelection", Vector3.one)).fade_img = Tex("fade", 16, 16);
		GameObject music = Obj("Musica", Vector3.one);
		Add<AudioSource>(music).clip = new AudioClip("music", 120);
		Add<Musica>(music);
		paintWhite splash = Add<paintWhite>(Obj("Splash", Vector3.one));
		splash.tex_logo = Tex("logo", 400, 200);
		splash.tex_white = Tex("white", 4, 4);
		Add<PruebaNextPuzzle>(Obj("PruebaNextPuzzle", Vector3.one));
	}

	static void Title()
	{
		Add<mainScreen>(Obj("Title", Vector3.one)).title = Tex("title", 600, 150);
		GameObject start = Obj("Start", Vector3.one);
		start.transform.position = new Vector3(0.5f, 0.25f, 0);
		GUIText text = Add<GUIText>(start);
		text.text = "Start";
		text.anchor = TextAnchor.MiddleCenter;
		text.enabled = false;
		Ring(titleTile);

		GameObject runner = Obj("Runner", Vector3.one);
		protaMain pm = Add<protaMain>(runner);
		pm.marker = Obj("marker", new Vector3(1, 0.05f, 1));
		pm.model = Child(runner, "model", Vector3.zero);
		pm.height_terra = 0.5f;
		Add<Animation>(pm.model);
		Rigidbody rb = Add<Rigidbody>(runner);
		rb.useGravity = false;
		rb.drag = 12;
	}

	static void Hub()
	{
		GameObject prota = Obj("Prota", Vector3.one, "prota");
		prota.transform.position = HubStart;
		Add<protaMovement>(prota).textures = new Texture[] { Tex("skin", 64, 64), Tex("skinDoor", 64, 64) };
		GameObject cubeman = Child(prota, "cubeman", Vector3.zero);
		Add<Animation>(cubeman);
		Add<Renderer>(Child(cubeman, "Box001", Vector3.zero));
		Box(prota, new Vector3(1, 1.8f, 1));
		Add<Rigidbody>(prota).useGravity = false;
		GameObject cam = Child(prota, "Camera", Vector3.zero);
		cam.tag = "MainCamera";
		Add<camSelector>(cam);
		Add<Camera>(cam);

		moveTiles mt = Add<moveTiles>(Obj("moveTiles", Vector3.one));
		mt.tile = tileSelector;
		mt.logo = Tex("hubLogo", 512, 128);

		for (int k = 0; k < 6; k++)
		{
			GameObject group = Obj("Door " + (k + 1), Vector3.one);
			group.transform.position = HubStart + DoorOffsets[k];
			GameObject door = Child(group, "porta", Vector3.zero);
			door.tag = "porta";
			door.transform.localScale = new Vector3(2, 3, 0.25f);
			genTilesPorta gen = Add<genTilesPorta>(door);
			gen.tile = tileSelector;
			gen.color = doorColours[k];
			gen.id = "1-" + (k + 1);
			portaNextPuzzle next = Add<portaNextPuzzle>(door);
			next.kindOfLevel = (TipoPuzzle)k;
			next.difficulty = difficulties[k];
			Add<Renderer>(door);
			// A thin slab over each row of the diamond platform (row r: 12-2|r| tiles wide, in the
			// door's scale 2 x 3 x 0.25), at the player's waist: out of reach of the tiles' upward
			// probes (1 unit), so that only the player stands in it, and of the floor's downward
			// probes from outside the platform.
			for (int r = -5; r <= 5; r++)
				Box(door, new Vector3(6 - Mathf.Abs(r), 0.1f, 4), true).center = new Vector3(0, 0.36f, 4 * r);
			GameObject npc = Child(group, "NPC", new Vector3(2.5f, 0, 0));
			Add<animNPC>(npc);
			Add<Renderer>(Child(npc, "text", Vector3.zero));
		}

		GameObject info = Obj("GameInfo", Vector3.one);
		Add<gameInfo>(info);
		Add<tuneNextLevel>(info);
		motxillaGUI bag = Add<motxillaGUI>(info);
		bag.moebCubeImg = icons;
		bag.objInfo = Tex("objInfo", 64, 64);
	}

	static void Level()
	{
		Ring(ringTile);
		GameObject cam = Child(GameObject.Find("Prota"), "Camera", Vector3.zero);
		cam.tag = "MainCamera";
		Add<Cam>(cam);
		Add<Camera>(cam);
	}

	// The ring, its tile list, the player and the backpack, as the level and the title hold them.
	static void Ring(GameObject tilePrefab)
	{
		Add<CreateMoeb>(Obj("CreateMoeb", Vector3.one)).moebcube_pref = tilePrefab;
		Add<tileList>(Obj("tileList", Vector3.one));

		GameObject prota = Obj("Prota", Vector3.one, "prota");
		ColocaProta cp = Add<ColocaProta>(prota);
		cp.cubo = cube;
		cp.model = Child(prota, "model", Vector3.zero);
		Add<Animation>(cp.model);
		cp.brazo = Child(prota, "brazo", new Vector3(0, 0.8f, 0.3f));
		string[] clips = { "step", "jump", "hit_red", "hit_green", "hit_blue", "hit_yellow", "pick", "place_red", "place_green",
			"place_blue", "place_yellow", "clear_red", "clear_green", "clear_blue", "clear_yellow", "win", "pound" };
		cp.sounds = System.Array.ConvertAll(clips, n => new AudioClip(n, 0.5f));
		Rigidbody rb = Add<Rigidbody>(prota);
		rb.useGravity = false;
		rb.drag = 20;
		Box(prota, new Vector3(0.5f, 0.5f, 0.5f), true);

		MochilaCubes bag = Add<MochilaCubes>(Obj("MochilaCubes", Vector3.one));
		bag.moebCubeImg = icons;
		bag.objInfo = Tex("objInfo", 64, 64);
		bag.tammax = 5;
	}
}
