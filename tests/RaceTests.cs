/*
 * Race tests: most begin with Play.race, which loads a level and waits out the countdown. They
 * then drive the bikes with typed key, touch and wait commands and check the UI, saved progress,
 * racer state, sound and effects. Positions are often set straight on transforms. The physics stub
 * moves the bodies to match at its next sync, so a racer can be placed near the finish or lifted
 * into the air.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void FullThrottleWithNitroWinsLevel1AndSavesTheProgress()
	{
		Play.race(1);
		// Fifty-five seconds of throttle with nitro must carry the player to level 1's finish.
		Play.run("key UpArrow down", "key Space down", "wait 55");
		Assert.True(Play.active("UI/LevelDone"));
		// Winning level 1 saves progress 1, and Next goes on to level 2.
		Assert.Equal(1, cBikeGlobal.loadProgress());
		Play.run("click UI/LevelDone/Next", "wait 0.1");
		Assert.Equal(2, cBikeGlobal.m_currentLevel);
	}

	[Fact]
	public void F2AndOEndTheRaceFirst_Level3UnlocksBike2_Level30EndsTheGame()
	{
		Play.race(3);
		// F2 and O held together for one 0.1 s step end the race, and the result window is checked
		// 1.2 s after release.
		Play.run("key F2 down", "key O down", "wait 0.1", "key F2 up", "key O up", "wait 1.2");
		Assert.True(Play.active("UI/LevelDone/StatsWin/Bike2"));
		Assert.False(Play.active("UI/LevelDone/StatsWin/Bike3"));
		// Finishing level 3 unlocks bike 2 and makes it the current bike, while bike 3 stays
		// locked.
		Assert.Equal(2, cBikeGlobal.m_curBikeIndex);
		Assert.Equal(3, cBikeGlobal.loadProgress());
		// Level 30 is the last, so its win shows GameDone instead of LevelDone.
		Play.race(30);
		Play.run("key F2 down", "key O down", "wait 0.1", "key F2 up", "key O up", "wait 1.2");
		Assert.True(Play.active("UI/GameDone"));
		Assert.False(Play.active("UI/LevelDone"));
	}

	[Fact]
	public void ALostRaceShowsTheFailWindowAndSavesNothing()
	{
		CarController2D player = Play.race(2);
		Vector3 finish = Play.find("LevelGenerator/Finish").transform.position;
		// Racers 1 to 4 are put 5, 10, 15 and 20 units past the finish and 2 units up, with the
		// player 5 units short of it, so the player comes fifth of five.
		for (int i = 1; i <= 4; i++)
			Play.racer("Racer #" + i + "_").transform.position = finish + new Vector3(5 * i, 2, 0);
		player.transform.position = finish + new Vector3(-5, 2, 0);
		Play.run("key UpArrow down", "wait 3");
		Assert.True(Play.active("UI/LevelFail"));
		Assert.Equal("UI/Place: active, text \"5/5\"", Program.show("UI/Place"));
		Assert.Equal(0, cBikeGlobal.loadProgress());
	}

	[Fact]
	public void ARiderWhoseHeadStaysOnTheGroundRespawns()
	{
		CarController2D player = Play.race(1);
		player.transform.eulerAngles = new Vector3(0, 0, 180);
		Play.run("wait 0.4");
		// Turned upside down, the rider still exists after 0.4 s. By 1.9 s it is destroyed and a
		// new human-controlled Player_ has taken its place.
		Assert.True(player);
		Play.run("wait 1.5");
		Assert.False(player);
		Assert.True(Play.racer("Player_").m_racer.m_isHumanControl);
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		CarController2D player = Play.race(1);
		// Escape pauses, and the test releases it and presses again to resume, with the bike
		// moving no further while paused.
		Play.run("key UpArrow down", "wait 1", "key Escape down", "wait 0.1");
		Vector3 at = player.transform.position;
		Play.run("wait 1");
		Assert.True(Play.active("UI/Pause"));
		Assert.Equal(at, player.transform.position);
		Play.run("key Escape up", "key Escape down", "wait 0.5");
		Assert.False(Play.active("UI/Pause"));
		Assert.True(player.transform.position.x > at.x + 5);
	}

	[Fact]
	public void TheAILevelsItselfInTheAirAndKeepsItsSpeedBandAroundThePlayer()
	{
		CarController2D player = Play.race(1);
		CarController2D ai = Play.racer("Racer #2_");
		// Lifted 40 units and tilted 60 degrees, the AI is airborne and within a second levels to
		// within 5 degrees of flat, checked on both sides of 0/360.
		ai.transform.position = ai.transform.position + new Vector3(0, 40, 0);
		ai.transform.eulerAngles = new Vector3(0, 0, 60);
		Play.run("wait 1");
		Assert.False(ai.m_isGroundedMy);
		Assert.True(ai.transform.eulerAngles.z < 5 || ai.transform.eulerAngles.z > 355);
		// With the player 30 units behind, the AI drops to its minimum speed, and with the player
		// 30 ahead it goes to its maximum.
		player.transform.position = ai.transform.position + new Vector3(-30, 0, 0);
		Play.run("wait 0.1");
		Assert.Equal(ai.m_racer.m_bikeParams.m_minSpeed, ai.MaxSpeed);
		player.transform.position = ai.transform.position + new Vector3(30, 0, 0);
		Play.run("wait 0.1");
		Assert.Equal(ai.m_racer.m_bikeParams.m_maxSpeed, ai.MaxSpeed);
	}

	[Fact]
	public void TouchButtonsDriveTheHumansBikeInTheMobileBuild()
	{
		CarController2D player = Play.race(2, mobile: true);
		float x = player.transform.position.x;
		// Holding Right for 2 s moves the bike more than 10 units. Up alone then reads as
		// horizontal 1 and vertical 0, and Left with Down reads -1 on both.
		Play.run("press UI/Right down", "wait 2");
		Assert.True(player.transform.position.x > x + 10);
		Play.run("press UI/Right up", "press UI/Up down", "wait 0.1");
		Assert.Equal(1f, player.m_racer.getHorAxis());
		Assert.Equal(0f, player.m_racer.getVertAxis());
		Play.run("press UI/Up up", "press UI/Left down", "press UI/Down down", "wait 0.1");
		Assert.Equal(-1f, player.m_racer.getHorAxis());
		Assert.Equal(-1f, player.m_racer.getVertAxis());
	}

	[Fact]
	public void NitroFillsIn17sAndBurstsFor1sOnSpace()
	{
		CarController2D player = Play.race(1);
		GameObject fx = player.transform.Find("FX_Nitro").gameObject;
		// At 16 s the nitro is not full. By 17.5 s it is at 1 and its help shows, and after a
		// Space press the burst is on at 0.5 s and off by 1.1 s.
		Play.run("wait 16");
		Assert.False(Play.active("UI/NitroHelp"));
		Play.run("wait 1.5");
		Assert.Equal(1f, player.m_racer.m_nitro);
		Assert.True(Play.active("UI/NitroHelp"));
		Play.run("key Space down", "wait 0.5");
		Assert.True(player.m_racer.m_isNitroOn);
		Assert.True(fx.activeSelf);
		Assert.True(player.rigidbody2D.velocity.x > 3);
		Play.run("wait 0.6");
		Assert.False(player.m_racer.m_isNitroOn);
		Assert.False(fx.activeSelf);
	}

	[Fact]
	public void EachBikeShowsTheFramesOfItsOwnNumberAndLeansWithTheHorizontalAxis()
	{
		// Frames are named b, the bike's number and a frame number, with bike 6 for the player and
		// other numbers for the AI.
		CarController2D player = Play.race(1, 6);
		Assert.Equal(6, player.m_racer.m_spriteIndex);
		for (int i = 1; i <= 4; i++)
		{
			CarController2D ai = Play.racer("Racer #" + i + "_");
			Assert.NotEqual(6, ai.m_racer.m_spriteIndex);
			Assert.Equal("b" + ai.m_racer.m_spriteIndex + "_0010", Play.frame(ai));
		}
		Assert.Equal("b6_0010", Play.frame(player));
		// Raised 30 units first, the player shows frame 0020 while leaning left, 0000 while
		// leaning right, and 0010 again once released.
		player.transform.position = player.transform.position + new Vector3(0, 30, 0);
		Play.run("key LeftArrow down", "wait 0.4");
		Assert.Equal("b6_0020", Play.frame(player));
		Play.run("key LeftArrow up", "key RightArrow down", "wait 0.8");
		Assert.Equal("b6_0000", Play.frame(player));
		Play.run("key RightArrow up", "wait 0.4");
		Assert.Equal("b6_0010", Play.frame(player));
	}

	[Fact]
	public void DustRisesOnlyFromTheHumansBikeAcceleratingOnTheGround()
	{
		CarController2D player = Play.race(1);
		// Dust is 0 at the start, 10 when the player accelerates on the ground, always 0 for an AI
		// racer, and 0 again once the bike is raised 30 units.
		ParticleSystem dust = player.BackWheel.GetComponent<ParticleSystem>();
		Assert.Equal(0f, dust.emissionRate);
		Play.run("key UpArrow down", "wait 0.5");
		Assert.Equal(10f, dust.emissionRate);
		Assert.Equal(0f, Play.racer("Racer #1_").BackWheel.GetComponent<ParticleSystem>().emissionRate);
		player.transform.position = player.transform.position + new Vector3(0, 30, 0);
		Play.run("wait 0.2");
		Assert.Equal(0f, dust.emissionRate);
	}

	[Fact]
	public void TheEngineSoundRisesOnThrottleAndFallsBackToIdle()
	{
		cBikeEngineSoundCtrl sound = Play.race(1).GetComponent<cBikeEngineSoundCtrl>();
		// At idle the engine plays at volume 0.5 and pitch 1. After a second of throttle it is at
		// 1 and 1.5 with the gas sound playing, and a second after release it falls back.
		Assert.Equal(0.5f, sound.m_engineSource.volume, 2);
		Play.run("key UpArrow down", "wait 1");
		Assert.Equal(1f, sound.m_engineSource.volume, 2);
		Assert.Equal(1.5f, sound.m_engineSource.pitch, 2);
		Assert.True(sound.m_gasSource.isPlaying);
		Play.run("key UpArrow up", "wait 1");
		Assert.Equal(0.5f, sound.m_engineSource.volume, 2);
		Assert.Equal(1f, sound.m_engineSource.pitch, 2);
	}

	[Fact]
	public void TheMusicFollowsTheLevel()
	{
		Play.start("GenerateLevel", level: 4);
		AudioSource music = GameObject.Find("Music").GetComponent<cGameMusic>().m_source;
		// Level 4 plays the clip named music2.
		Assert.Equal("music2", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void MessagesHideAndObjectsGoAfterTheirTime()
	{
		Play.start("GenerateLevel");
		GameObject spark = new GameObject("Spark");
		// A lifetime of 2 s means the spark is gone by 2.6 s. At that point the Counter message
		// still shows, and by 5.7 s it is hidden.
		spark.AddComponent<cSelfDestroy>().m_lifeTime = 2f;
		Play.run("wait 2.6");
		Assert.True(Play.active("UI/Counter"));
		Assert.False(spark);
		Play.run("wait 3.1");
		Assert.False(Play.active("UI/Counter"));
	}

	[Fact]
	public void UIViewportFitsItsCameraBetweenItsTwoCorners()
	{
		Play.start("Logo");
		// The corners span 20/3 by 5 units around the origin, against a main camera of default
		// size 5 that sees 10 units in height. That gives the middle half each way, 0.25 and 0.5,
		// and for the width it holds on a 4:3 screen.
		new GameObject("Eye") { tag = "MainCamera" }.AddComponent<Camera>();
		GameObject mini = new GameObject("Mini");
		Camera camera = mini.AddComponent<Camera>();
		UIViewport viewport = mini.AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-10 / 3f, 2.5f, 0);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(10 / 3f, -2.5f, 0);
		Play.run("wait 0.05");
		Assert.Equal(0.25f, camera.rect.x, 3);
		Assert.Equal(0.25f, camera.rect.y, 3);
		Assert.Equal(0.5f, camera.rect.width, 3);
		Assert.Equal(0.5f, camera.rect.height, 3);
		Assert.Equal(0.5f, camera.orthographicSize, 3);
	}
}
