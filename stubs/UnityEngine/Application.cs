// Stand-in for the Unity engine: the application and its frames, scenes, time, input, screen, log and resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static string s_levelToLoad;
		static string s_dataPath = Path.Combine(Path.GetTempPath(), "bike-game");

		public static bool isPlaying = true;

		public static string loadedLevelName { get; private set; }

		/// <summary>A folder that exists; the host may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(s_dataPath); return s_dataPath; }
			set { s_dataPath = value; }
		}

		/// <summary>The host registers the builder that creates a scene's objects.</summary>
		public static void registerScene(string name, Action builder) { s_scenes[name] = builder; }

		public static void LoadLevel(string name) { s_levelToLoad = name; }

		/// <summary>The host runs one frame of the given length.</summary>
		public static void runFrame(float length)
		{
			Time.deltaTime = length * Time.timeScale;
			Input.beginFrame();
			Physics2D.step(Time.deltaTime);
			foreach (Behaviour b in running())
				if (!b.m_started) { b.m_started = true; b.call("Start", null); }
			foreach (Behaviour b in running())
				if (b.m_started && b) b.call("Update", null);
			foreach (Behaviour b in running())
				if (b.m_started && b) b.call("LateUpdate", null);
			Object.destroyPending();
			if (s_levelToLoad != null) loadPending();
		}

		static List<Behaviour> running()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (go && go.activeInHierarchy)
					foreach (Component c in go.m_components)
						if (c is Behaviour && ((Behaviour)c).enabled) list.Add((Behaviour)c);
			return list;
		}

		static void loadPending()
		{
			string name = s_levelToLoad;
			s_levelToLoad = null;
			loadedLevelName = name;
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (go.transform.parent == null && !go.m_keep) Object.destroyNow(go);
			GameObject.s_loading = true;
			try { s_scenes[name](); }
			finally { GameObject.s_loading = false; }
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (go.transform.parent == null) go.awakeTree();
		}

		/// <summary>Sends OnApplicationQuit to every component, then the run ends.</summary>
		public static void Quit()
		{
			foreach (GameObject go in GameObject.s_all.ToArray())
				foreach (Component c in go.m_components.ToArray())
					c.call("OnApplicationQuit", null);
			isPlaying = false;
		}

		/// <summary>There is no browser: the address is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>There is no renderer: a blank 1x1 PNG is written at the path.</summary>
		public static void CaptureScreenshot(string path)
		{
			File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public enum KeyCode { Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, H, O, S, W, F2 }

	public static class Input
	{
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		/// <summary>The host holds or releases a key between frames.</summary>
		public static void setKey(KeyCode key, bool down)
		{
			if (down && !s_held.Contains(key)) s_pressed.Add(key);
			if (down) s_held.Add(key); else s_held.Remove(key);
		}

		internal static void beginFrame()
		{
			s_down = s_pressed;
			s_pressed = new HashSet<KeyCode>();
		}

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }

		/// <summary>True only in the frame the key went down.</summary>
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		public static float GetAxis(string axisName)
		{
			if (axisName == "Vertical") return axis(KeyCode.W, KeyCode.UpArrow) - axis(KeyCode.S, KeyCode.DownArrow);
			if (axisName == "Horizontal") return axis(KeyCode.D, KeyCode.RightArrow) - axis(KeyCode.A, KeyCode.LeftArrow);
			return 0f;
		}

		static float axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.name = texture.name;
			return s;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_prefabs = new Dictionary<string, Object>();

		/// <summary>The host registers a prefab under a Resources path; it leaves the scene and becomes an asset.</summary>
		public static void register(string path, GameObject prefab)
		{
			prefab.m_isAsset = true;
			removeFromScene(prefab);
			s_prefabs[path] = prefab;
		}

		static void removeFromScene(GameObject go)
		{
			GameObject.s_all.Remove(go);
			foreach (Transform child in go.transform.m_children)
				removeFromScene(child.gameObject);
		}

		/// <summary>A registered prefab, or a TextAsset (.xml, .txt) or Texture2D (.png) from the Resources folder beside the program.</summary>
		public static Object Load(string path)
		{
			Object o;
			if (s_prefabs.TryGetValue(path, out o)) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string ext in new string[] { ".xml", ".txt" })
				if (File.Exists(file + ext))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
			if (!File.Exists(file + ".png")) return null;
			byte[] png = File.ReadAllBytes(file + ".png");
			return new Texture2D { name = Path.GetFileName(path), width = bigEndian(png, 16), height = bigEndian(png, 20) };
		}

		static int bigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
	}
}
