/*
 * Holds two separate pairs of helpers, one of them prefixed Title. Each pair has a once-per-day
 * flag stored as a date string in PlayerPrefs and a 60-second countdown kept only in a static
 * DateTime. The sign methods store today's date, and the check methods return true whenever the
 * stored string differs from today's.
 */
using System;
using UnityEngine;

/// <summary>
/// 时间管理
/// </summary>
public class TimeManage : MonoBehaviour
{
	static DateTime mTitleTargetTime = DateTime.Now;

	void Start()
	{
	}

	void Update()
	{
	}

	public static string lastTitleReceiveDay
	{
		get
		{
			// When the key is missing this default is returned, which does not match today's
			// string, so the check reports enabled.
			return PlayerPrefs.GetString("lastTitleReceiveDay", "09/19/1999");
		}
		set
		{
			PlayerPrefs.SetString("lastTitleReceiveDay", value);
		}
	}

	/// <summary>
	/// 记录签到日期
	/// </summary>
	public static void SignTitleNow()
	{
		lastTitleReceiveDay = GetDate();
	}


	/// <summary>
	/// 检查天数是否有效
	/// </summary>
	/// <returns></returns>
	public static bool CheckTitleReceiveEnable()
	{
		if (GetDate() != lastTitleReceiveDay)
		{
			Debug.Log("lastTitleReceiveDay" + lastTitleReceiveDay);
			return true;
		}
		return false;
	}


	/// <summary>
	/// 剩余多少秒
	/// </summary>
	/// <returns></returns>
	public static int TitleLeftTime()
	{
		if (mTitleTargetTime >= DateTime.Now)
		{
			// Truncates to whole seconds, e.g. 59.8 seconds left returns 59; after the target has
			// passed it returns 0.
			return (int)(mTitleTargetTime - DateTime.Now).TotalSeconds;
		}
		return 0;
	}

	public static void SetTitleMinuteTargetTime()
	{
		mTitleTargetTime = DateTime.Now.AddSeconds(60);
	}



	/// <summary>
	/// 上次领取的时间
	/// </summary>
	public static string lastReceiveDay
	{
		get
		{
			return PlayerPrefs.GetString("lastReceiveDay", "09/19/1999");
		}
		set
		{
			PlayerPrefs.SetString("lastReceiveDay", value);
		}
	}

	static DateTime mTargetTime = DateTime.Now;

	public static string GetDate()
	{
		// The "d" pattern follows the current culture, so a change of culture alters the string
		// and makes the checks report enabled again.
		return System.DateTime.Today.ToString("d");
	}



	/// <summary>
	/// 记录签到日期
	/// </summary>
	public static void SignNow()
	{
		lastReceiveDay = GetDate();
	}


	/// <summary>
	/// 检查天数是否有效
	/// </summary>
	/// <returns></returns>
	public static bool CheckReceiveEnable()
	{
		if (GetDate() != lastReceiveDay)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// 剩余多少秒
	/// </summary>
	/// <returns></returns>
	public static int LeftTime()
	{
		if (mTargetTime >= DateTime.Now)
		{
			return (int)(mTargetTime - DateTime.Now).TotalSeconds;
		}
		return 0;
	}

	public static void SetMinuteTargetTime()
	{
		mTargetTime = DateTime.Now.AddSeconds(60);
	}
}
