/*
 * Tests of level building: one loads a level file and compares the terrain and finish against the
 * XML, and others generate levels, save them and load them back. They use the level generator
 * directly and check where it placed objects. Ground height is measured by casting a ray straight
 * down from y 1000 onto the terrain's edge collider. Several tests switch the current culture to
 * de-DE, so that decimal numbers in level files must read and write the same under a comma-decimal
 * culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void ALevelFileBuildsTheTerrainThroughItsPointsAndPlacesTheFinish()
	{
		Play.start("GenerateLevel", level: 2);
		XmlDocument file = new XmlDocument();
		file.LoadXml(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/LevelsXml/level02.xml")));
		Vector2[] ground = Play.find("LevelGenerator/Terrain").GetComponent<EdgeCollider2D>().points;
		XmlNodeList points = file.GetElementsByTagName("p");
		// The terrain holds two points beyond the file's: one before the first, hence ground[i +
		// 1], and one after the last.
		Assert.Equal(points.Count + 2, ground.Length);
		for (int i = 0; i < points.Count; i++)
			Assert.Equal(new Vector2(float.Parse(points[i].Attributes["x"].Value), float.Parse(points[i].Attributes["y"].Value)), ground[i + 1]);
		XmlAttributeCollection finish = file.GetElementsByTagName("finishPos")[0].Attributes;
		Assert.Equal(float.Parse(finish["x"].Value), Play.find("LevelGenerator/Finish").transform.position.x);
		Vector2 a = ground[4], b = ground[5];
		// The ray comes down over the midpoint of the straight segment between terrain points 4
		// and 5, so it must land at the mean of their heights, to 3 decimals.
		RaycastHit2D hit = Physics2D.Raycast(new Vector2((a.x + b.x) / 2, 1000), new Vector2(0, -1), 10000);
		Assert.Equal((a.y + b.y) / 2, hit.point.y, 3);
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a machine that writes 0,5 reads the file's 0.5 alike
		// After reloading, the same two frames run as in Play.start, before the points are
		// compared.
		Application.LoadLevel("GenerateLevel");
		Application.runFrame(Program.c_frame);
		Application.runFrame(Program.c_frame);
		Assert.Equal(ground, Play.find("LevelGenerator/Terrain").GetComponent<EdgeCollider2D>().points);
	}

	[Fact]
	public void AGeneratedLevelSavedAndLoadedBackStandsItsObstaclesOnItsOwnGround()
	{
		Play.start("Menu");
		Directory.SetCurrentDirectory(Application.persistentDataPath);
		Scenes.levelGenerator().createLevel_LoadFromFile(5, false); // no LevelsXml folder yet
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// Both generate commands run under de-DE, and level 5 is then loaded back from its file
		// below.
		Play.run("generate 25 level25.xml", "generate 5 level05.xml");
		Assert.True(Play.active("Menu/Main"));
		Scenes.levelGenerator().createLevel_LoadFromFile(6, false); // no such file
		Play.start("Menu");
		Scenes.levelGenerator().createLevel_LoadFromFile(5, false);
		Assert.Contains(GameObject.Find("Decorations").transform.Cast<Transform>(), d => d.name == "Statue(Clone)");
		Transform[] obstacles = GameObject.Find("Obstacles").transform.Cast<Transform>().ToArray();
		Assert.NotEmpty(obstacles);
		// Obstacles are switched off first, so their fixtures are removed at the ray's sync and
		// the downward rays meet only the ground.
		foreach (Transform t in obstacles)
			t.gameObject.SetActive(false);
		// Each obstacle must stand within half a unit of the ground height below its x.
		foreach (Transform t in obstacles)
			Assert.InRange(t.position.y - Physics2D.Raycast(new Vector2(t.position.x, 1000), new Vector2(0, -1), 10000).point.y, -0.5f, 0.5f);
	}

	[Fact]
	public void GeneratingDuringAPausedRaceStartsTheRaceAgainUnpaused()
	{
		Play.race();
		Directory.SetCurrentDirectory(Application.persistentDataPath);
		Play.run("click UI/PauseButton", "generate 3 level03.xml", "wait 6.5");
		Vector3 at = Play.racer("Player_").transform.position;
		Play.run("key UpArrow down", "wait 1");
		Assert.True(Play.racer("Player_").transform.position.x > at.x + 5);
	}

	[Fact]
	public void AGeneratedLevelHoldsItsPhysicsObjectsAboveTheGroundAtThePacksDistances()
	{
		Play.start("Menu");
		cLevelGenerator gen = Scenes.levelGenerator();
		gen.m_middleObstacles.m_obstacles = new cObstacles[] { gen.m_middleObstacles.m_obstacles[0] };
		// Generation runs on another task with a 60 second limit, so a generator that never
		// finishes fails the test instead of hanging it.
		Assert.True(Task.Run(() => gen.createLevel_GenerateNew(12)).Wait(60000), "a group of three or more with one middle prefab");
		Transform[] objs = GameObject.Find("Physics Objects").transform.Cast<Transform>().ToArray();
		Assert.True(objs.Length > 5);
		foreach (Transform t in objs)
			t.gameObject.SetActive(false);
		for (int i = 0; i < objs.Length; i++)
		{
			Vector3 p = objs[i].position;
			// Each object must sit 50 units above the ground below it. Next to its neighbour it
			// must lie between the pack's minimum and maximum distance, with 0.01 of slack.
			Assert.Equal(Physics2D.Raycast(new Vector2(p.x, 1000), new Vector2(0, -1), 10000).point.y + 50, p.y, 0.01f);
			if (i > 0) Assert.InRange(p.x - objs[i - 1].position.x, gen.m_physicsObjects.m_minDist - 0.01f, gen.m_physicsObjects.m_maxDist + 0.01f);
		}
	}
}
