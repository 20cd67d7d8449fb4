using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's three scenes, "Logo", "Menu" and "GenerateLevel", as the scene files would
/// hold them, and "LevelGenerator", which holds only the level generator, for the start's `generate`.
/// Art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>The root objects that the builders made, for finding inactive objects by path.</summary>
	public static List<GameObject> s_roots = new List<GameObject>();

	public static void register(bool mobile)
	{
		cBikeGlobal.m_isMobileVersion = mobile;
		Application.registerScene("Logo", buildLogo);
		Application.registerScene("Menu", buildMenu);
		Application.registerScene("GenerateLevel", buildGenerateLevel);
		Application.registerScene("LevelGenerator", () => levelGenerator());
	}

	/// <summary>The object at a path of names from a root object, active or not.</summary>
	public static GameObject find(string path)
	{
		string[] parts = path.Split(new char[] { '/' }, 2);
		for (int i = s_roots.Count - 1; i >= 0; i--)
		{
			GameObject root = s_roots[i];
			if (!root || root.name != parts[0]) continue;
			Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	static GameObject obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent == null) s_roots.Add(go);
		else go.transform.parent = parent.transform;
		return go;
	}

	static T add<T>(string name, GameObject parent) where T : Component, new()
	{
		return obj(name, parent).AddComponent<T>();
	}

	static GameObject button(string name, GameObject parent, MonoBehaviour target, string function, string value)
	{
		cButton b = add<cButton>(name, parent);
		b.m_target = target.gameObject;
		b.m_functionName = function;
		b.m_value = value;
		return b.gameObject;
	}

	static AudioClip[] clips(string name, int count)
	{
		AudioClip[] list = new AudioClip[count];
		for (int i = 0; i < count; i++)
			list[i] = new AudioClip { name = name + (i + 1) };
		return list;
	}

	static void buildLogo()
	{
		add<cLogo>("Logo", null);
		if (GameObject.Find("Services") != null) return; // kept from the first load, when `generate` loads "Logo" again
		GameObject services = obj("Services", null);
		services.AddComponent<cQuitListener>();
		services.AddComponent<cScreenshoter>();
		services.AddComponent<UnityAnalyticsIntegration>();
	}

	static void buildMenu()
	{
		GameObject root = obj("Menu", null);
		GameObject[] menus = { obj("Main", root), obj("Garage", root), obj("Levels", root), obj("Help", root) };
		MonoBehaviour menu;
		GameObject[] bikes = new GameObject[9];
		if (cBikeGlobal.m_isMobileVersion)
		{
			cMainMenuMobile mobile = root.AddComponent<cMainMenuMobile>();
			mobile.m_menus = menus;
			mobile.m_bikesObjs = bikes;
			mobile.m_champStages = new GameObject[2];
			for (int s = 0; s < 2; s++)
			{
				button("Champ" + (s + 1), menus[2], mobile, "onStage", string.Empty + (s + 1));
				mobile.m_champStages[s] = obj("Stage" + (s + 1), menus[2]);
				levelButtons(obj("Levels", mobile.m_champStages[s]), 25, mobile);
			}
			menu = mobile;
		}
		else
		{
			cMenu desktop = root.AddComponent<cMenu>();
			desktop.m_menus = menus;
			desktop.m_bikesObjs = bikes;
			desktop.m_lvlButtonsRoot = obj("List", menus[2]);
			levelButtons(desktop.m_lvlButtonsRoot, 30, desktop);
			menu = desktop;
		}
		button("Play", menus[0], menu, "onStartGame", string.Empty);
		button("Garage", menus[0], menu, "onGarage", string.Empty);
		button("Exit", menus[0], menu, "onExit", string.Empty);
		button("Back", menus[1], menu, "onBackToMainMenu", string.Empty);
		button("Back", menus[2], menu, "onBackToMainMenu", string.Empty);
		button("Continue", menus[3], menu, "onHelpContinue", string.Empty);
		for (int i = 0; i < 9; i++)
		{
			bikes[i] = obj("Bike" + (i + 1), menus[1]);
			obj("Lock", bikes[i]);
			button("Button", bikes[i], menu, "onSelectBike", string.Empty + (i + 1)).AddComponent<UICheckbox>();
		}
	}

	static void levelButtons(GameObject parent, int count, MonoBehaviour menu)
	{
		for (int i = 1; i <= count; i++)
			add<cButtonLevel>("Button", obj((i < 10 ? "0" : string.Empty) + i, parent)).m_target = menu.gameObject;
	}

	static void buildGenerateLevel()
	{
		GameObject cam = obj("Main Camera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);

		cGame game = add<cGame>("Game", null);
		game.m_lvlGenerator = levelGenerator();
		game.m_carsPrefabs = new GameObject[9];
		for (int i = 0; i < 9; i++)
			game.m_carsPrefabs[i] = bike("Bike" + (i + 1));

		GameObject ui = obj("UI", null);
		game.m_UIObject = ui.transform;
		game.m_placeLabel = add<UILabel>("Place", ui);
		button("PauseButton", ui, game, "onPause", string.Empty);
		game.m_windowLevelDone = window("LevelDone", ui, game, "Next", "onLevelDone");
		GameObject stats = obj("StatsWin", game.m_windowLevelDone);
		for (int i = 2; i <= 9; i++)
			obj("Bike" + i, stats).SetActive(false);
		game.m_windowLevelFail = window("LevelFail", ui, game, "Retry", "onLevelFail");
		game.m_windowGameDone = window("GameDone", ui, game, "Menu", "onMainMenu");
		game.m_windowPause = window("Pause", ui, game, "Resume", "onResume");
		button("Restart", game.m_windowPause, game, "onRestart", string.Empty);
		button("Menu", game.m_windowPause, game, "onMainMenu", string.Empty);
		button("Menu", game.m_windowLevelFail, game, "onMainMenu", string.Empty);

		game.m_progressBar = add<UISlider>("Progress", ui);
		GameObject markers = obj("Markers", game.m_progressBar.gameObject);
		game.m_racerMarkerPrefab = obj("RacerMarker", markers);
		game.m_playerMarkerPrefab = obj("PlayerMarker", markers);
		game.m_nitroBar = add<UISlider>("Nitro", ui);
		game.m_nitroGUIColorEffect = game.m_nitroBar.gameObject.AddComponent<TweenColor>();
		game.m_nitroGUIScaleEffect = game.m_nitroBar.gameObject.AddComponent<TweenScale>();
		game.m_nitroHelpMessage = obj("NitroHelp", ui);
		game.m_counter = message("Counter", ui);
		game.m_conditionMessagies = new GameObject[] { message("Win1", ui), message("Win2", ui), message("Win3", ui) };
		game.m_ramSounds = clips("ram", 2);
		game.m_dieSounds = clips("die", 2);
		game.m_nitroReady = new AudioClip { name = "nitroReady" };

		cGameMusic music = add<cGameMusic>("Music", null);
		music.m_clips = clips("music", 3);
		music.m_source = music.gameObject.AddComponent<AudioSource>();

		if (cBikeGlobal.m_isMobileVersion)
		{
			add<cMobileUp>("Up", ui);
			add<cMobileDown>("Down", ui);
			add<cMobileLeft>("Left", ui);
			add<cMobileRight>("Right", ui);
		}
	}

	static GameObject window(string name, GameObject ui, cGame game, string buttonName, string function)
	{
		GameObject w = obj(name, ui);
		button(buttonName, w, game, function, string.Empty);
		w.SetActive(false);
		return w;
	}

	static GameObject message(string name, GameObject ui)
	{
		GameObject m = obj(name, ui);
		m.AddComponent<cSelfDeactivate>().m_time = 3f;
		m.SetActive(false);
		return m;
	}

	/// <summary>The level generator as "GenerateLevel" sets it up, with its placeholder prefabs.</summary>
	public static cLevelGenerator levelGenerator()
	{
		cLevelGenerator gen = add<cLevelGenerator>("LevelGenerator", null);
		gen.m_terrain = add<Ferr2DT_PathTerrain>("Terrain", gen.gameObject);
		gen.m_background = obj("Background", gen.gameObject);
		gen.m_start = obj("Start", gen.gameObject);
		gen.m_finish = obj("Finish", gen.gameObject);
		gen.m_tintColors = new Color[] { new Color(0.8f, 0.9f, 0.7f) };

		gen.m_eyeCandies = new cEyeCandy[] { new cEyeCandy { m_level = 5, m_prefab = prefab("Worlds/#Decorations/EyeCandies/Statue", 0, 0) } };
		gen.m_physicsObjects = new cPhysicObjectPack { m_objs = new cPhysicObject[] { new cPhysicObject { m_prefab = prefab("Worlds/Crate", 1, 1) } }, m_minDist = 40, m_maxDist = 80 };
		gen.m_physicsObjects.m_objs[0].m_prefab.AddComponent<Rigidbody2D>();
		gen.m_inFrontDecors = decorations("Grass", "Stone");
		gen.m_behindDecors = decorations("Tree", "Bush");
		gen.m_slopesObstacles = obstacles("Ramp");
		gen.m_middleObstacles = obstacles("Log", "Barrel");
		gen.m_singleObstacles = obstacles("Rock");
		return gen;
	}

	static cDecorationsPack decorations(string a, string b)
	{
		cDecorationsPack pack = new cDecorationsPack { m_decorMin = 10, m_decorMax = 30 };
		pack.m_decor = new cDecoration[] {
			new cDecoration { m_prefab = prefab("Worlds/#Decorations/" + a, 0, 0), m_angMin = -5, m_angMax = 5 },
			new cDecoration { m_prefab = prefab("Worlds/#Decorations/" + b, 0, 0), m_weight = 2, m_scaleMin = 0.5f, m_scaleMax = 1.5f } };
		return pack;
	}

	static cObstaclesPack obstacles(params string[] names)
	{
		cObstaclesPack pack = new cObstaclesPack { m_obstacles = new cObstacles[names.Length] };
		for (int i = 0; i < names.Length; i++)
			pack.m_obstacles[i] = new cObstacles { prefab = prefab("Worlds/" + names[i], 2, 0.5f) };
		return pack;
	}

	/// <summary>A placeholder prefab with a sprite, and a box collider where it has a width.</summary>
	static GameObject prefab(string path, float width, float height)
	{
		GameObject p = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		p.AddComponent<SpriteRenderer>();
		if (width > 0)
			p.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		Resources.register(path, p);
		return p;
	}

	/// <summary>An inactive bike template; cGame gives its copy the racer's sprite index.</summary>
	static GameObject bike(string name)
	{
		GameObject b = obj(name, null);
		b.AddComponent<SpriteRenderer>();
		b.AddComponent<cBikeAnim>();
		b.AddComponent<Rigidbody2D>().mass = 50f;
		b.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.5f);
		CarController2D car = b.AddComponent<CarController2D>();
		cBikeDustCtrl dust = b.AddComponent<cBikeDustCtrl>();
		cBikeEngineSoundCtrl sound = b.AddComponent<cBikeEngineSoundCtrl>();
		sound.m_gasSounds = clips("gas", 2);
		sound.m_gasSource = b.AddComponent<AudioSource>();
		sound.m_engineSource = b.AddComponent<AudioSource>();
		obj("FX_Nitro", b).AddComponent<SpriteRenderer>();
		GameObject marker = obj("marker", b);
		marker.transform.localPosition = new Vector3(0, 0.5f, 0);
		BoxCollider2D head = marker.AddComponent<BoxCollider2D>();
		head.size = new Vector2(0.6f, 0.6f);
		head.isTrigger = true;
		marker.AddComponent<cDeathTrigger>();
		car.BackWheel = wheel("BackWheel", b, -0.8f);
		car.FrontWheel = wheel("FrontWheel", b, 0.8f);
		dust.m_particleLayerName = "Particles";
		dust.m_psBackWheel = new ParticleSystem[] { car.BackWheel.GetComponent<ParticleSystem>() };
		dust.m_psFrontWheel = new ParticleSystem[] { car.FrontWheel.GetComponent<ParticleSystem>() };
		dust.m_maxSpeedBW = dust.m_maxSpeedFW = 40f;
		foreach (Transform t in b.transform)
			t.gameObject.layer = 10;
		b.layer = 10;
		b.SetActive(false);
		return b;
	}

	static cWheel wheel(string name, GameObject b, float x)
	{
		GameObject w = obj(name, b);
		w.transform.localPosition = new Vector3(x, -0.45f, 0);
		w.AddComponent<CircleCollider2D>().radius = 0.4f;
		w.AddComponent<ParticleSystem>();
		w.AddComponent<Renderer>();
		return w.AddComponent<cWheel>();
	}
}
