/*
 * Tests game rules: saving and loading progress in a redirected data folder, the levels that open
 * bikes, and weighted random picks from decoration and physics-object packs.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Fact]
	public void ProgressIsSavedAndLoaded_AMissingFileGivesZeroAndWritesOne()
	{
		// A new temporary folder on each run means no progress.xml exists yet, so the first load
		// starts from nothing.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Assert.Equal(0, cBikeGlobal.loadProgress());
		Assert.True(File.Exists(Application.persistentDataPath + "/progress.xml"));
		cBikeGlobal.saveProgress(12);
		Assert.Equal(12, cBikeGlobal.loadProgress());
	}

	[Fact]
	public void BikesUnlockEveryThirdLevelUpTo24()
	{
		Assert.Equal(-1, cBikeGlobal.isOpenBike(2));
		// These asserts fit level / 3 + 1 for levels 3 to 24, e.g. 24 / 3 + 1 = 9.
		Assert.Equal(2, cBikeGlobal.isOpenBike(3));
		Assert.Equal(9, cBikeGlobal.isOpenBike(24));
		Assert.Equal(-1, cBikeGlobal.isOpenBike(27));
		Assert.Equal(1, cBikeGlobal.numBikesUnlocked(0));
		Assert.Equal(2, cBikeGlobal.numBikesUnlocked(3));
		Assert.Equal(3, cBikeGlobal.numBikesUnlocked(7));
		Assert.Equal(9, cBikeGlobal.numBikesUnlocked(24));
	}

	[Fact]
	public void PacksPickByWeight()
	{
		cDecoration light = new cDecoration(), heavy = new cDecoration { m_weight = 3 };
		cDecorationsPack decor = new cDecorationsPack { m_decor = new cDecoration[] { light, heavy } };
		cPhysicObject none = new cPhysicObject { m_weight = 0 }, some = new cPhysicObject();
		cPhysicObjectPack objs = new cPhysicObjectPack { m_objs = new cPhysicObject[] { none, some } };
		decor.init();
		objs.init();
		int lights = 0;
		for (int i = 0; i < 4000; i++)
		{
			if (decor.getRandomDecoration() == light) lights++;
			// A zero-weight object is never drawn, so every pick is the other one.
			Assert.Same(some, objs.getRandomObject());
		}
		// The asserts expect the light decoration about a quarter of the time, about 1000 of 4000
		// draws, with 150 either way.
		Assert.InRange(lights, 850, 1150);
	}
}
