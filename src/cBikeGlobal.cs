/*
 * Static state shared across scenes: mobile direction flags, the current level and bike, and menu
 * state. It also holds the rules for unlocking bikes by level and a count of finished levels kept
 * in progress.xml under Application.persistentDataPath. saveProgress writes that file and
 * loadProgress reads it back; loadProgress creates the file with 0 when it cannot be opened.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class cBikeGlobal
{
	static public bool m_isMobileVersion = false;
	static public bool m_mobileUp = false;
	static public bool m_mobileDown = false;
	static public bool m_mobileLeft = false;
	static public bool m_mobileRight = false;
	
	static public int m_currentLevel = 1;
	static public int m_curBikeIndex = 1;
	
	static public int m_curMenu;
	static public bool m_isExitFromMenu = false;
	/// <summary>
	/// Returns the bike that is unlocked exactly at this level: every third level from 3 to 24 maps
	/// to bikes 2 to 9, so level 12 gives 5. Any other level gives -1.
	/// </summary>
	static public int isOpenBike (int level)
	{
		int lastBikeNum = -1;
		if (level == 3)
			lastBikeNum = 2;
		else if (level == 6)
			lastBikeNum = 3;
		else if (level == 9)
			lastBikeNum = 4;
		else if (level == 12)
			lastBikeNum = 5;
		else if (level == 15)
			lastBikeNum = 6;
		else if (level == 18)
			lastBikeNum = 7;
		else if (level == 21)
			lastBikeNum = 8;
		else if (level == 24)
			lastBikeNum = 9;
		return lastBikeNum;
	}
	
	/// <summary>
	/// Starts at 9 and subtracts one for each threshold (3, 6, ..., 24) the level has not reached.
	/// For example, level 7 is below 9, 12, 15, 18, 21 and 24, which gives 9 - 6 = 3 bikes. Levels
	/// below 1 are clamped to 1, giving 1 bike.
	/// </summary>
	static public int numBikesUnlocked (int level)
	{
		if (level < 1)
			level = 1;
		int bike = 9;
		if (level < 3)
			--bike;
		if (level < 6)
			--bike;
		if (level < 9)
			--bike;
		if (level < 12)
			--bike;
		if (level < 15)
			--bike;
		if (level < 18)
			--bike;
		if (level < 21)
			--bike;
		if (level < 24)
			--bike;
		
		return bike;
	}
	
	
	static public void saveProgress (int level)
	{
		string url = Application.persistentDataPath + "/progress.xml";
		StreamWriter sw = new StreamWriter (url);
		sw.WriteLine ("<?xml version='1.0' encoding='windows-1251'?>");
		sw.WriteLine ("<data>");
		sw.WriteLine ("<levelsEnded>" + level + "</levelsEnded>");
		sw.WriteLine ("</data>");
		sw.Close ();
	}
	
	static public int loadProgress ()
	{
		string url = Application.persistentDataPath + "/progress.xml";
		StreamReader sr = null;
		try {
			sr = new StreamReader (url);
		} catch (FileNotFoundException) {
			// A missing file is created with 0 finished levels, so the next load finds it.
			saveProgress (0);
			return 0;
		} catch (System.IO.IsolatedStorage.IsolatedStorageException) {
			saveProgress (0);
			return 0;
		}
		
		string data = string.Empty;
		while (!sr.EndOfStream) {
			data += sr.ReadLine () + "\n";
		}
		sr.Close ();
		XmlDocument xml = new XmlDocument ();
		xml.XmlResolver = null;
		xml.LoadXml (data);
		
		XmlNodeList levelContentNodes = xml.GetElementsByTagName ("levelsEnded");
		// Only the first levelsEnded element is read, and int.Parse throws if its text is not a
		// number.
		return int.Parse (levelContentNodes [0].InnerText);
		
	}
}
