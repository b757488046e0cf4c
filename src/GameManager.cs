/*
 * Holds the game's shared state as statics. The current run's mode, level index, flags, progress
 * and score live in plain fields, while gold, skin, best score, daily ad counts, the reached
 * challenge level and level unlocks go through PlayerPrefs on every read and write, with no cached
 * copy. Unlocks are the strings "1" or "0" under one key per level index. The ad switch is
 * forwarded to TJAds.freeAd rather than stored here.
 */
using UnityEngine;

/// <summary>
/// Static state of the game: the run's values in memory, the player's kept in PlayerPrefs.
/// </summary>
public class GameManager
{
	public enum LevelModeEnum
	{
		LevelMode,
		CrzayMode,
		ChallengeMode,
		EndLessMode,
	}

	public static LevelModeEnum CurrentGameMode = LevelModeEnum.LevelMode;
	public static int CurrentSelectLevelIndex = 0;
	public static bool HasEnterStageBeginLocalPositionFlag = false;
	public static bool HasPassLevel = false;
	public static bool HasPlayParticle = false;
	public static bool FirstEnterChallengeLevelFlag = false;
	public static float LevelProgress = 0;
	public static int CrossCount = 0;
	public static int Score = 0;

	/////////读写
	public static int Gold
	{
		get
		{
			return PlayerPrefs.GetInt("Gold", 0);
		}
		set
		{
			PlayerPrefs.SetInt("Gold", value);
		}
	}
	public static int BalloonSkinID
	{
		get
		{
			return PlayerPrefs.GetInt("BalloonSkinID", 0);
		}
		set
		{
			PlayerPrefs.SetInt("BalloonSkinID", value);
		}
	}
	public static int ScoreRecord
	{
		get
		{
			return PlayerPrefs.GetInt("ScoreRecord", 0);
		}
		set
		{
			PlayerPrefs.SetInt("ScoreRecord", value);
		}
	}
	public static int WatchAdCountEveryDay
	{
		get
		{
			return PlayerPrefs.GetInt("WatchAdCountEveryDay", 0);
		}
		set
		{
			PlayerPrefs.SetInt("WatchAdCountEveryDay", value);
		}
	}
	public static int WatchTitleAdCountEveryDay
	{
		get
		{
			return PlayerPrefs.GetInt("WatchTitleAdCountEveryDay", 0);
		}
		set
		{
			PlayerPrefs.SetInt("WatchTitleAdCountEveryDay", value);
		}
	}

	/// <summary>
	/// "1" for an open level, else "0"; the first level is always open.
	/// </summary>
	public static string GetUnlockLevel(int i)
	{
		// Index 0 answers "1" without reading prefs; any other index gives "0" until
		// SetUnlockLevel writes "1", e.g. index 3 reads key "UnlockLevel3".
		return i == 0 ? "1" : PlayerPrefs.GetString("UnlockLevel" + i, "0");
	}
	public static void SetUnlockLevel(int i)
	{
		PlayerPrefs.SetString("UnlockLevel" + i, "1");
	}

	public static string GetCrazyUnlockLevel(int i)
	{
		// Crazy levels use their own "CrazyUnlockLevel" keys, so their unlocks are independent of
		// normal levels.
		return i == 0 ? "1" : PlayerPrefs.GetString("CrazyUnlockLevel" + i, "0");
	}
	public static void SetCrazyUnlockLevel(int i)
	{
		PlayerPrefs.SetString("CrazyUnlockLevel" + i, "1");
	}

	/// <summary>
	/// The challenge level reached.
	/// </summary>
	public static int GetCurrentSelectLevelIndexPrefs()
	{
		// Separate from the in-memory CurrentSelectLevelIndex field; 0 until first set.
		return PlayerPrefs.GetInt("CurrentSelectLevelIndex", 0);
	}
	public static void SetCurrentSelectLevelIndexPrefs(int i)
	{
		PlayerPrefs.SetInt("CurrentSelectLevelIndex", i);
	}

	/// <summary>
	/// Turns TJAds.freeAd off, which skips banners and interstitials.
	/// </summary>
	public static void RemoveAD()
	{
		TJAds.freeAd = false;
	}
	public static bool IsNoAD()
	{
		// True once RemoveAD has run, since it negates the flag RemoveAD clears.
		return !TJAds.freeAd;
	}
}
