/*
 * Tests of the menus, driven through Play with typed click, key and wait commands. Each test
 * starts a scene with a given saved progress and, where it matters, the mobile layout and a chosen
 * bike. Play.start then resets the shared static state in cBikeGlobal. The tests check which
 * buttons and locks are active, which bike and level the shared state ends with, and what the
 * program writes to the console or the data folder.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LogoOpensTheMenuAfter3sWithTheNewestUnlockedBike()
	{
		// Play.start sets bike 1, so finding bike 3 afterwards means the logo picked the newest
		// bike unlocked by progress 7.
		Play.start("Logo", 7);
		// At 2.9 s no menu exists yet, and 0.2 s later, past 3 s, it is open.
		Play.run("wait 2.9");
		Assert.Null(Play.find("Menu"));
		Play.run("wait 0.2");
		Assert.True(Play.active("Menu/Main"));
		Assert.Equal(3, cBikeGlobal.m_curBikeIndex);
	}

	[Fact]
	public void LevelSelectOpensLevelsUpToProgressPlusOne()
	{
		// Progress 4 opens levels up to 5, while 6 and above, through 30, stay locked.
		Play.start("Menu", 4);
		Play.run("click Menu/Main/Play");
		Assert.False(Play.active("Menu/Main"));
		Assert.True(Play.active("Menu/Levels/List/05/Button"));
		Assert.False(Play.active("Menu/Levels/List/06/Button"));
		Assert.False(Play.active("Menu/Levels/List/30/Button"));
	}

	[Fact]
	public void GarageUnlocksBikesByProgressAndChecksTheChosenBike()
	{
		// With progress 6 and bike 3 chosen, bike 3 is unlocked and checked, while bike 4 is still
		// locked.
		Play.start("Menu", 6, bike: 3);
		Play.run("click Menu/Main/Garage");
		Assert.False(Play.active("Menu/Garage/Bike3/Lock"));
		Assert.True(Play.active("Menu/Garage/Bike4/Lock"));
		Assert.Equal("Menu/Garage/Bike3/Button: active, checked", Program.show("Menu/Garage/Bike3/Button"));
		Play.run("click Menu/Garage/Bike2/Button");
		Assert.Equal(2, cBikeGlobal.m_curBikeIndex);
		Assert.True(Play.find("Menu/Garage/Bike2/Button").GetComponent<UICheckbox>().isChecked);
		Assert.False(Play.find("Menu/Garage/Bike3/Button").GetComponent<UICheckbox>().isChecked);
	}

	[Fact]
	public void Level1GoesThroughTheHelpAndLevel2StraightToTheRace()
	{
		// The same progress, 1, is started again for the second half, so only the chosen level
		// differs.
		Play.start("Menu", 1);
		Play.run("click Menu/Main/Play", "click Menu/Levels/List/01/Button", "wait 0.1");
		Assert.True(Play.active("Menu/Help"));
		Play.run("click Menu/Help/Continue", "wait 0.1");
		Assert.NotNull(GameObject.Find("Game"));
		Assert.Equal(1, cBikeGlobal.m_currentLevel);
		Play.start("Menu", 1);
		Play.run("click Menu/Main/Play", "click Menu/Levels/List/02/Button", "wait 0.1");
		Assert.NotNull(GameObject.Find("Game"));
		Assert.Equal(2, cBikeGlobal.m_currentLevel);
	}

	[Fact]
	public void MobileMenuShowsTheStageOfTheNextLevelAndSwitchesStages()
	{
		// Stage1 lists levels up to 20, so with progress 22 the next level, 23, is Stage2's 03,
		// and its 04 is still off.
		Play.start("Menu", 22, true);
		Play.run("click Menu/Main/Play");
		Assert.False(Play.active("Menu/Levels/Stage1"));
		Assert.True(Play.active("Menu/Levels/Stage2/Levels/03/Button"));
		Assert.False(Play.find("Menu/Levels/Stage2/Levels/04/Button").activeSelf);
		Play.run("click Menu/Levels/Champ1");
		Assert.True(Play.active("Menu/Levels/Stage1/Levels/20/Button"));
		Assert.False(Play.active("Menu/Levels/Stage2"));
		Play.run("click Menu/Levels/Stage1/Levels/05/Button", "wait 0.1");
		Assert.Equal(5, cBikeGlobal.m_currentLevel);
	}

	[Fact]
	public void MobileMenuChoosingBike3ChecksItAndTheRaceStartsOnIt()
	{
		// The race started after choosing bike 3 must use sprite set 3.
		Play.start("Menu", 9, true, bike: 2);
		Play.run("click Menu/Main/Garage");
		Assert.True(Play.find("Menu/Garage/Bike2/Button").GetComponent<UICheckbox>().isChecked);
		Play.run("click Menu/Garage/Bike3/Button");
		Assert.True(Play.find("Menu/Garage/Bike3/Button").GetComponent<UICheckbox>().isChecked);
		Play.run("click Menu/Garage/Back", "click Menu/Main/Play", "click Menu/Levels/Stage1/Levels/02/Button", "wait 0.5");
		Assert.Equal(3, Play.racer("Player_").m_racer.m_spriteIndex);
	}

	[Fact]
	public void QuittingOpensThePortalsStatsAddress()
	{
		Play.start("Logo");
		Play.run("wait 3.1");
		// Console output is captured and put back in finally, since the exit shows only as an
		// OpenURL line written to the console.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { Play.run("click Menu/Main/Exit"); }
		finally { Console.SetOut(console); }
		Assert.Contains("OpenURL: http://www.portal.example/stats/crazy-monster-trucks.html", output.ToString());
		// Exiting stops play and records that the exit came from the menu.
		Assert.False(Application.isPlaying);
		Assert.True(cBikeGlobal.m_isExitFromMenu);
	}

	[Fact]
	public void TheStartReadsNumbersTheSameUnderEveryCultureAndQuitsAtInputsEnd()
	{
		Play.start("Menu");
		// ru-RU writes decimals with a comma, yet "wait 3.5" must still read as three and a half
		// seconds.
		CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		// Main reads commands from standard input. After the one line the input ends and the
		// program quits, so the output ends with the OpenURL line.
		Console.SetIn(new StringReader("wait 3.5"));
		try { Program.Main(new string[0]); }
		finally { Console.SetOut(console); }
		Assert.True(Play.active("Menu/Main"));
		Assert.EndsWith("OpenURL: http://www.portal.example/stats/crazy-monster-trucks.html" + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void HSavesNumberedScreenshots()
	{
		Play.start("Logo");
		// H is released between the two presses, giving scr00 and scr01. Holding it through the
		// second wait adds no scr02.
		Play.run("key H down", "wait 0.1", "key H up", "key H down", "wait 0.1");
		Assert.True(File.Exists(Application.persistentDataPath + "/scr00.png"));
		Assert.True(File.Exists(Application.persistentDataPath + "/scr01.png"));
		Assert.False(File.Exists(Application.persistentDataPath + "/scr02.png"));
	}
}
