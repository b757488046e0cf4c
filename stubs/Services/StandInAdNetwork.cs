// Stand-in for an ad network's SDK module: it shows no real ad, it reports what an ad would.
using TJ.DevKit;
using UnityEngine;

public class StandInAdNetwork : TJAds.Api
{
	public TJAds.Tag tag = TJAds.Tag.gdt;
	public bool ready = true;
	public bool hasAd = true;

	public override TJAds.Tag adTag
	{
		get
		{
			return tag;
		}
	}

	public override bool ADReady(TJAds.Param param, TJAds.Type type)
	{
		return ready;
	}

	/// <summary>
	/// Exposure, the reward for reward types, then the close; with no ad, the no-ad event.
	/// </summary>
	public override void ShowAD(TJAds.Param param, TJAds.Type type)
	{
		if (!hasAd)
		{
			Debug.Log("Ad " + tag + ": no " + type + " ad");
			param.cbi.Run(EventType.没有广告);
			return;
		}
		Debug.Log("Ad " + tag + ": shows " + type);
		param.cbi.Run(EventType.曝光);
		if (type >= TJAds.Type.reward1)
		{
			param.cbi.Run(EventType.发放奖励);
		}
		param.cbi.Run(EventType.关闭);
	}

	public override void RemoveAD(TJAds.Param param, TJAds.Type type)
	{
		Debug.Log("Ad " + tag + ": " + type + " removed");
	}
}
