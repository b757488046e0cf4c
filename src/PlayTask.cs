/*
 * Tracks daily tasks in PlayerPrefs. Each task index i has a claimed flag under the key "SetTask"
 * plus i, and progress is kept apart in daily flags and a challenge-play counter. DoingTask
 * records progress for an index, and CheckDingTaskState tests whether that progress meets the
 * goal. CheckTaskIsCanGet combines the goal test with the unclaimed flag, and GetTaskReward marks
 * an index claimed. UpdataDaliyTask clears both the claimed flags and the progress.
 */
using UnityEngine;

public class PlayTask
{
	/// <summary>
	/// Member order matches the integer indices used throughout, e.g. SignIn is 4, EnterSkinShop is
	/// 8 and UnLockSkinOnce is 9.
	/// </summary>
	public enum TaskEnum
	{
		ScoreReach200,//分数到200以上
		ScoreReach300,//分数到300以上
		ScoreReach500,//分数到500以上
		ScoreReach1000,//分数到1000以上
		SignIn,//签到
		PlayChallengeModeCountOnce,//游玩挑战模式次数一次
		PlayChallengeModeCountTwice,//游玩挑战模式次数两次
		PlayChallengeModeCountThreeTime,//游玩挑战模式次数三次
		EnterSkinShop,//进入皮肤商店
		UnLockSkinOnce,//解锁一次皮肤
	}

	/////////读写
	public static bool HasCompleteDaliySign
	{
		// Stored as int 1 or 0; a missing key reads as 0, so the flag starts false.
		get
		{
			return PlayerPrefs.GetInt("HasCompleteDaliySign", 0) == 1;
		}
		set
		{
			if (value)
			{ PlayerPrefs.SetInt("HasCompleteDaliySign", 1); }
			else
			{
				PlayerPrefs.SetInt("HasCompleteDaliySign", 0);
			}
		}
	}
	public static bool HasCompleteDaliyEnterSkinShop
	{
		get
		{
			return PlayerPrefs.GetInt("HasCompleteDaliyEnterSkinShop", 0) == 1;
		}
		set
		{
			if (value)
			{ PlayerPrefs.SetInt("HasCompleteDaliyEnterSkinShop", 1); }
			else
			{
				PlayerPrefs.SetInt("HasCompleteDaliyEnterSkinShop", 0);
			}
		}
	}
	public static bool HasCompleteDaliyUnlockSkin
	{
		get
		{
			return PlayerPrefs.GetInt("HasCompleteDaliyUnlockSkin", 0) == 1;
		}
		set
		{
			if (value)
			{ PlayerPrefs.SetInt("HasCompleteDaliyUnlockSkin", 1); }
			else
			{
				PlayerPrefs.SetInt("HasCompleteDaliyUnlockSkin", 0);
			}
		}
	}
	/// <summary>
	/// One counter serves tasks 5, 6 and 7, checked against thresholds 1, 2 and 3.
	/// </summary>
	public static int PlayChallengeModeCount
	{
		get
		{
			return PlayerPrefs.GetInt("PlayChallengeModeCount", 0);
		}
		set
		{
			PlayerPrefs.SetInt("PlayChallengeModeCount", value);
		}
	}
	/////每日更新
	public static void UpdataDaliyTask (int sum = 11)
	{
		Debug.Log ("每日更新任务更新--");
		// With the default sum of 11 this clears the claimed flags for indices 0 through 10; the
		// progress is then cleared too, so no task is claimable until it is done again.
		for (int i = 0; i < sum; i++)
		{
			ResetTask (i);
		}
		HasCompleteDaliySign = false;
		PlayChallengeModeCount = 0;
		HasCompleteDaliyEnterSkinShop = false;
		HasCompleteDaliyUnlockSkin = false;
	}



	//0--未完成 1--完成
	private static int GetTask (int i)
	{
		return PlayerPrefs.GetInt ("SetTask" + i, 0);
	}
	private static void SetTask (int i)
	{
		PlayerPrefs.SetInt ("SetTask" + i, 1);
	}

	private static void ResetTask (int i)
	{
		PlayerPrefs.SetInt ("SetTask" + i, 0);
	}

	public static bool CheckTaskHasComplete (int i)
	{
		if (GetTask (i) == 1)
			return true;
		else
			return false;
	}

	public static bool CheckTaskIsCanGet (int i)
	{
		// Claimable means unclaimed and goal met; an already claimed task returns false even while
		// its goal still holds.
		if (GetTask (i) == 0 && CheckDingTaskState(i))
			return true;
		else
			return false;
	}


	/// <summary>
	///所有可领取的任务看广告，广告关闭，完成
	/// </summary>
	/// <param name="i"></param>
	public static void GetTaskReward (int i)
	{
		// Only sets the claimed flag; the reward amount is added by the caller.
		SetTask (i);
	}

	/// <summary>
	/// 做任务
	/// </summary>
	/// <param name="i"></param>
	public static void DoingTask(int i)
	{
		// Only indices 4, 5, 8 and 9 record anything. Score tasks read GameManager.Score directly,
		// and tasks 6 and 7 rely on the counter that case 5 raises, so calls with 6 or 7 change
		// nothing.
		switch (i)
		{
			case 0:
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				Debug.Log("签到了");
				HasCompleteDaliySign = true;
				break;
			case 5:
				// The counter stops at 10, which still meets every threshold up to 3.
				if(PlayChallengeModeCount <10)
					PlayChallengeModeCount++;
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				HasCompleteDaliyEnterSkinShop = true;
				break;
			case 9:
				HasCompleteDaliyUnlockSkin = true;
				break;
			case 10:
				break;
			default:
				break;
		}
	}

	/// <summary>
	///  检查任务本身是否完成
	/// </summary>
	/// <param name="i"></param>
	/// <returns></returns>
	public static bool CheckDingTaskState(int i)
	{
		switch (i)
		{
			case 0:
				return GameManager.Score >= 200;
			case 1:
				return GameManager.Score >= 300;
			case 2:
				return GameManager.Score >= 500;
			case 3:
				return GameManager.Score >= 1000;
			case 4:
				return HasCompleteDaliySign;
			case 5:
				return PlayChallengeModeCount >= 1;
			case 6:
				return PlayChallengeModeCount >= 2;
			case 7:
				return PlayChallengeModeCount >= 3;
			case 8:
				return HasCompleteDaliyEnterSkinShop;
			case 9:
				return HasCompleteDaliyUnlockSkin;
			case 11:
				break;
			default:
				break;
		}
		// Any index outside 0 to 9 ends here, so it is never claimable.
		return false;
	}
}
