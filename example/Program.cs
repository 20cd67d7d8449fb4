using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for the game's scenes, driven by commands typed one a line.
/// </summary>
public static class Program
{
	public const float c_frame = 1f / 60f;

	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.register(Array.IndexOf(args, "--mobile") >= 0);
		Application.LoadLevel("Logo");
		Application.runFrame(c_frame);
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null)
			run(line);
		if (Application.isPlaying)
			Application.Quit();
	}

	/// <summary>Follows one typed command, or prints why it can't.</summary>
	public static void run(string line)
	{
		string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (w.Length == 2 && w[0] == "wait")
				for (int i = (int)Math.Round(float.Parse(w[1]) * 60f); i > 0 && Application.isPlaying; i--)
					Application.runFrame(c_frame);
			else if (w.Length == 3 && w[0] == "key" && (w[2] == "down" || w[2] == "up"))
				Input.setKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down");
			else if (w.Length == 2 && w[0] == "click")
				active(w[1]).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			else if (w.Length == 3 && w[0] == "press" && (w[2] == "down" || w[2] == "up"))
				active(w[1]).SendMessage("OnPress", w[2] == "down", SendMessageOptions.DontRequireReceiver);
			else if (w.Length == 2 && w[0] == "show")
				Console.WriteLine(show(w[1]));
			else if (w.Length == 3 && w[0] == "generate")
				generate(int.Parse(w[1]), w[2]);
			else if (w.Length == 1 && w[0] == "quit")
				Application.Quit();
			else if (w.Length > 0)
				Console.WriteLine("Unknown command: " + line);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
		{
			Console.WriteLine("Can't follow: " + line);
		}
		catch (MissingObjectException e)
		{
			Console.WriteLine(e.Message);
		}
	}

	class MissingObjectException : Exception
	{
		public MissingObjectException(string message) : base(message) { }
	}

	static GameObject active(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) throw new MissingObjectException("No active object at " + path);
		return go;
	}

	/// <summary>Whether the object is active and, where it has one, its label, slider or checkbox.</summary>
	public static string show(string path)
	{
		GameObject go = Scenes.find(path);
		if (go == null) throw new MissingObjectException("No object at " + path);
		string s = path + ": " + (go.activeInHierarchy ? "active" : "inactive");
		UILabel label = go.GetComponent<UILabel>();
		UISlider slider = go.GetComponent<UISlider>();
		UICheckbox checkbox = go.GetComponent<UICheckbox>();
		if (label != null) s += ", text \"" + label.text + "\"";
		if (slider != null) s += ", value " + slider.sliderValue.ToString("0.00");
		if (checkbox != null) s += ", " + (checkbox.isChecked ? "checked" : "unchecked");
		return s;
	}

	/// <summary>Generates level N in the level generator's own scene, saves it into LevelsXml/FILE, then loads the scene that was open again.</summary>
	static void generate(int level, string file)
	{
		string scene = Application.loadedLevelName;
		Time.timeScale = 1f; // as the game sets it before each scene it loads
		Application.LoadLevel("LevelGenerator");
		Application.runFrame(c_frame);
		cLevelGenerator gen = GameObject.Find("LevelGenerator").GetComponent<cLevelGenerator>();
		gen.createLevel_GenerateNew(level);
		Application.runFrame(c_frame);
		Directory.CreateDirectory("LevelsXml");
		gen.saveLevel(file);
		Console.WriteLine("Saved LevelsXml/" + file);
		Application.LoadLevel(scene);
		Application.runFrame(c_frame);
	}
}
