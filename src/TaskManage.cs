/*
 * Drives the daily task panel. On each enable it resets the tasks when the stored last-visit time
 * falls on a different day, shows five consecutive rows starting at an offset chosen at that
 * reset, and sets each row's buttons from PlayTask state. Child 0 of a row grants gold directly;
 * on Android, child 1 first plays a rewarded ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TJ.DevKit;

public class TaskManage : MonoBehaviour
{
	/// <summary>
	/// Ticks of the last visit. A missing or unparsable value leaves it at 0, which counts as a new
	/// day.
	/// </summary>
	private static long lastTaskTime = 0;

	private static void GetLastTaskTime ()
	{
		long.TryParse(PlayerPrefs.GetString ("TaskLastTaskTime"),out lastTaskTime);
	}

	private static void UpdataLastTaskTime ()
	{
		lastTaskTime = System.DateTime.Now.Ticks;
		PlayerPrefs.SetString ("TaskLastTaskTime", lastTaskTime.ToString());
	}





	public GameObject Content;
	/// <summary>
	/// Static and not saved, so after a restart on the same day the offset is 0 until the next
	/// reset.
	/// </summary>
	public static int ShowPanelIndex = 0;

	public void HideTaskPanel()
	{
		this.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Awake()
	{
	}

	void Start()
	{
		BindButtonClick();
	}

	public static void RefreshTask()
	{
		GetLastTaskTime ();
		if (CheckIsNewDay())
		{	
			PlayTask.UpdataDaliyTask();
			// Random.Range(0, 4) gives 0 to 3, so the shown rows reach at most index 7.
			ShowPanelIndex = UnityEngine.Random.Range(0, 4);
			
		}
		// Saved after the check, so the comparison uses the previous visit's time.
		UpdataLastTaskTime ();
	}


	void OnEnable()
	{
		Debug.Log("-TaskManage-cfg:" + TJCfg.adOpen);
		RefreshTask ();
		for (int i = 0; i < Content.transform.childCount; ++i)
		{
			Content.transform.GetChild(i).gameObject.SetActive(false);
		}
		int showIndex = ShowPanelIndex;
		Debug.Log("-showIndex:" + showIndex);
		// Content needs at least ShowPanelIndex + 5 children, i.e. up to 8; with fewer, GetChild
		// throws.
		for (int i = showIndex; i < showIndex + 5; i++)
		{
			Content.transform.GetChild(i).gameObject.SetActive(true);
		}

		CheckTaskState();
		UpdataLastTaskTime ();
	}

	private static bool CheckIsNewDay()
	{
		if (lastTaskTime == 0)
		{
			return true;
		}
		var lastSignDateTime = new DateTime(lastTaskTime);
		// Compares local calendar dates, so 23:59 and 00:01 the next day count as different days.
		if (System.DateTime.Now.Date == lastSignDateTime.Date)
			return false;
		else
			return true;
	}

	/// <summary>
	/// Exactly one of each row's children 0 to 3 is shown: 0 for claimable, 1 for the ad button, 2
	/// for claimed, and 3 for the named channels while adOpen is false. The claimed check comes
	/// first, so a finished task never offers a second claim.
	/// </summary>
	void CheckTaskState()
	{
		for (int i = 0; i < Content.transform.childCount; ++i)
		{
			//已领取
			if (PlayTask.CheckTaskHasComplete(i))
			{
				Content.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
				Content.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
				Content.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);
				Content.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
			}
			//可领取
			else if (PlayTask.CheckTaskIsCanGet(i))
			{
				Content.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
				Content.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
				Content.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
				Content.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
			}
			//不可领取 需要看广告
			else if (TJApp.channel.Equals("huawei") || TJApp.channel.Equals("vivo"))
			{
				if (TJCfg.adOpen)
				{
					Content.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
					Content.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
					Content.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
					Content.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
				}
				else
				{
					Content.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
					Content.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
					Content.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
					Content.transform.GetChild(i).GetChild(3).gameObject.SetActive(true);
				}
			}
			else
			{
				Content.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
				Content.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
				Content.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
				Content.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
			}

		}
	}

	void BindButtonClick()
	{
		for (int i = 0; i < Content.transform.childCount; i++)
		{
			// Copied per iteration so each listener keeps its own row index.
			int index = i;

			//可领取
			Content.transform.GetChild(i).GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
			{
				Debug.Log("-GetChild(0)--" + index);
				GameManager.Gold += GetRward(index);
				PlayTask.GetTaskReward(index);
				CheckTaskState();

				UpdataLastTaskTime ();
			});

			//不可领取 需要看广告
			Content.transform.GetChild(i).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
			{
				Debug.Log("-GetChild(1)--" + index);
				// On iPhone the ad button does nothing. On Android the reward is granted only on
				// 发放奖励, and other platforms grant it immediately.
				switch (Application.platform)
				{
					case RuntimePlatform.IPhonePlayer:
						break;
					case RuntimePlatform.Android:
						TJAds.Param param = new TJAds.Param();
						param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
						{
							GameManager.Gold += GetRward(index);
							PlayTask.GetTaskReward(index);
							UpdataLastTaskTime ();
							CheckTaskState();
						});
						param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
						{
							TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");
						});
						param.extraAd = true;
						TJAds.ShowReward(param);
						break;
					default:
						GameManager.Gold += GetRward(index);
						PlayTask.GetTaskReward(index);
						UpdataLastTaskTime ();
						CheckTaskState();
						break;
				}

				CheckTaskState();
			});
		}
	}


	/// <summary>
	/// Gold per task index, e.g. index 3 gives 20; unlisted indices give 0.
	/// </summary>
	private int GetRward(int i)
	{
		switch (i)
		{
			case 0:
				return 5;
			case 1:
				return 5;
			case 2:
				return 10;
			case 3:
				return 20;
			case 4:
				return 5;
			case 5:
				return 5;
			case 6:
				return 10;
			case 7:
				return 15;
			case 8:
				return 5;
			case 9:
				return 10;
			case 11:
				return 10;
			default:
				return 0;
		}
	}
}
