/*
 * Tracks challenge-mode play for three rewards that unlock after one, two and three plays. A play
 * counter and three claimed flags live in PlayerPrefs, so they survive restarts and are shared by
 * every caller. A Check...CanGet method is true once the counter reaches its threshold and that
 * reward is still unclaimed. The matching Get method sets the claimed flag, which turns CanGet
 * false and HasComplete true.
 */
using UnityEngine;

public class PlayChallengeModeTask
{
    public static int PlayChallengeModeCount
    {
        get
        {
            // The count is 0 until the key is first written.
            return PlayerPrefs.GetInt("PlayChallengeModeCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PlayChallengeModeCount", value);
        }
    }

    public static bool HasCompletePlayChallengeModeOnce
    {
        get
        {
            // Stored as 1 or 0. A missing key reads as 0, so the reward starts unclaimed.
            return PlayerPrefs.GetInt("HasCompletePlayChallengeModeOnce", 0) == 1;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("HasCompletePlayChallengeModeOnce", 1);
            }
            else
            {
                PlayerPrefs.SetInt("HasCompletePlayChallengeModeOnce", 0);
            }
        }
    }

    public static bool HasCompletePlayChallengeModeTwice
    {
        get
        {
            return PlayerPrefs.GetInt("HasCompletePlayChallengeModeTwice", 0) == 1;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("HasCompletePlayChallengeModeTwice", 1);
            }
            else
            {
                PlayerPrefs.SetInt("HasCompletePlayChallengeModeTwice", 0);
            }
        }
    }

    public static bool HasCompletePlayChallengeModeThreeTime
    {
        get
        {
            return PlayerPrefs.GetInt("HasCompletePlayChallengeModeThreeTime", 0) == 1;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("HasCompletePlayChallengeModeThreeTime", 1);
            }
            else
            {
                PlayerPrefs.SetInt("HasCompletePlayChallengeModeThreeTime", 0);
            }
        }
    }

    /// <summary>
    /// This is an instance method, unlike most members here. It clears the counter and all three
    /// claimed flags.
    /// </summary>
    public void ResetPlayChallengeModeTask()
    {
        PlayChallengeModeCount = 0;
        HasCompletePlayChallengeModeOnce=false;
        HasCompletePlayChallengeModeTwice = false;
        HasCompletePlayChallengeModeThreeTime = false;
    }

    /// <summary>
    /// 步行者任务检测是否完成
    /// </summary>
    /// <returns></returns>
    public static bool CheckPlayChallengeModeOnceTaskCanGet()
    {
        // Example: after two plays with nothing claimed, the once and twice checks are true and
        // the three-time check is false. Claiming the once reward makes only its own check false.
        if (PlayChallengeModeCount >=1 &&!HasCompletePlayChallengeModeOnce)
        {
            return true;
        }
     return false;
    }
    /// <summary>
    /// 步行者任务检测是否已经完成领取
    /// </summary>
    /// <returns></returns>
    public static bool CheckPlayChallengeModeOnceTaskHasComplete()
    {
        return HasCompletePlayChallengeModeOnce;
    }

    public static void GetPlayChallengeModeOnceTask()
    {
        HasCompletePlayChallengeModeOnce = true;
    }

    /// <summary>
    ///巡游者任务检测是否完成
    /// </summary>
    /// <returns></returns>
    public static bool CheckPlayChallengeModeTwiceTaskCanGet()
    {
        if (PlayChallengeModeCount >= 2 && !HasCompletePlayChallengeModeTwice)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 巡游者任务检测是否已经完成领取
    /// </summary>
    /// <returns></returns>
    public static bool CheckPlayChallengeModeTwiceTaskHasComplete()
    {
        return HasCompletePlayChallengeModeTwice;
    }

    public static void GetPlayChallengeModeTwiceTask()
    {
        HasCompletePlayChallengeModeTwice = true;
    }


    /// <summary>
    /// 先驱者任务检测是否完成
    /// </summary>
    public static bool CheckPlayChallengeModeThreeTimeTaskCanGet()
    {
        if (PlayChallengeModeCount >= 3 && !HasCompletePlayChallengeModeThreeTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An instance method, unlike the two other Get methods, so callers need a
    /// PlayChallengeModeTask object to claim this reward.
    /// </summary>
    public void GetPlayChallengeModeThreeTimeTask()
    {
        HasCompletePlayChallengeModeThreeTime = true;
    }

    /// <summary>
    /// 先驱者任务检测是否已经完成领取
    /// </summary>
    public static bool CheckPlayChallengeModeThreeTimeTaskHasComplete()
    {
        return HasCompletePlayChallengeModeThreeTime;
    }

    public static void PlayChallengeModeCountAdd()
    {
        PlayChallengeModeCount++;
    }

    public static void PlayChallengeModeCountReset()
    {
        // Clears only the counter. The claimed flags stay set, so claimed rewards stay claimed.
        PlayChallengeModeCount = 0;
    }
}
