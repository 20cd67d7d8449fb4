/*
 * Test helpers: start resets the game's shared static state, loads a scene and runs two frames,
 * and run feeds lines through the same command reader as the program. Lookups then find objects by
 * path and racers by name.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>Runs the game through the start's scenes and typed commands.</summary>
static class Play
{
	public static void start(string scene, int progress = 0, bool mobile = false, int level = 1, int bike = 1)
	{
		// Each test gets the invariant culture and a fresh temporary data folder, so culture
		// changes and saves from earlier tests don't carry over.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		cBikeGlobal.saveProgress(progress);
		foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			Input.setKey(k, false);
		Time.timeScale = 1f;
		Application.isPlaying = true;
		cBikeGlobal.m_currentLevel = level;
		cBikeGlobal.m_curBikeIndex = bike;
		cBikeGlobal.m_curMenu = 0;
		cBikeGlobal.m_mobileUp = cBikeGlobal.m_mobileDown = cBikeGlobal.m_mobileLeft = cBikeGlobal.m_mobileRight = false;
		Scenes.register(mobile);
		Application.LoadLevel(scene);
		Application.runFrame(Program.c_frame);
		Application.runFrame(Program.c_frame);
	}

	/// <summary>A race at that level, run until its countdown is over.</summary>
	public static CarController2D race(int level = 1, int bike = 1, bool mobile = false)
	{
		start("GenerateLevel", 0, mobile, level, bike);
		run("wait 6.5");
		return racer("Player_");
	}

	public static void run(params string[] lines)
	{
		foreach (string line in lines)
			Program.run(line);
	}

	public static GameObject find(string path) { return Scenes.find(path); }

	public static bool active(string path) { return find(path).activeInHierarchy; }

	/// <summary>
	/// Racers are children of the Bike object, named like Player_ or Racer #1_.
	/// </summary>
	public static CarController2D racer(string name) { return GameObject.Find("Bike/" + name).GetComponent<CarController2D>(); }

	/// <summary>
	/// The sprite's name shows the animation frame, as in b6_0010.
	/// </summary>
	public static string frame(CarController2D car) { return car.GetComponent<SpriteRenderer>().sprite.name; }
}
