/*
 * Picks among ad provider components to show banner, normal and rewarded ads. Rate2Counter turns
 * the rates from TJCfg into a step per provider, and ShowAds sorts the ready providers by a count
 * accumulated in the static AdsDic, lowest first. QueueShowAd tries them in that order: each 曝光
 * event adds to the provider's count, and each 没有广告 event moves on to the next provider.
 * ShowReward chains the three reward types in the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelviNia.EvviTec.Tools;
using VELMENEX.DevKit;
using UnityEngine;

public static class TJAds
{
	public enum Type
	{
		banner,
		normal,
		reward1,
		reward2,
		reward3
	}

	public enum Tag
	{
		channel,
		gdt,
		ttad
	}

	/// <summary>
	/// Values are combined with bitwise OR, e.g. BOTTOM | CENTER is 80 | 17 = 81.
	/// </summary>
	public enum Place
	{
		LEFT = 3,
		RIGHT = 5,
		CENTER = 17,
		TOP = 48,
		BOTTOM = 80
	}

	public class Param
	{
		/// <summary>
		/// Handlers are added to this object as a request proceeds, so each show attempt changes
		/// it.
		/// </summary>
		public CallbackInfo cbi = new CallbackInfo();
		public Place place;

		public string id = null;
		public bool extraAd = true;
		public bool template = true;

		public Param On(TJ.DevKit.EventType type, Action action)
		{
			cbi.Add(type, action);
			return this;
		}
	}

	public class Api : KBI<Api>
	{
		public virtual Tag adTag
		{
			get
			{
				return Tag.channel;
			}
		}

		public virtual float AdsCounter(Type type){
			return Rate2Counter(type,adTag);
		}

		public virtual bool ADReady(Param param, Type type)
		{
			return false;
		}

		public virtual void ShowAD(Param param, Type type)
		{

		}

		public virtual void RemoveAD(Param param, Type type)
		{

		}
	}

	/// <summary>
	/// Rate keys have the form "type|tag". The result is the type's total rate divided by this
	/// tag's rate, so a smaller share gives a larger step per view: with reward1|gdt = 1 and
	/// reward1|ttad = 3 the total is 4, giving gdt 4 and ttad about 1.33. The result is 1 when the
	/// type has no rates, -1 when this tag has rate 0 or no entry, and 0 when this tag holds the
	/// whole total.
	/// </summary>
	public static float Rate2Counter(Type type,Tag tag)
	{
		var rates = TJCfg.GetAdsRates();
		var total = 0f;
		var cur = 0f;
		foreach (var rate in rates)
		{
			var s = rate.Key.Split('|');
			if (s.Length > 0 && s[0] == type.ToString())
			{
				total += rate.Value;
			}
		}
        if (total == 0)
        {
            return 1;
        }
		var key = type.ToString() + "|" + tag.ToString();
		if (rates.ContainsKey(key))
		{
			cur = rates[key];
		}
		if (cur == 0)
		{
			return -1;
		}
		if (cur == total)
		{
			return 0;
		}
		return total / cur;
	}

	/// <summary>
	/// Counts per ad type and provider instance, keyed "type:instanceID"; kept only in memory.
	/// </summary>
	private static Dictionary<string,float> AdsDic=new Dictionary<string, float>();

	class AdsCount{
		private string type;
		public Api ads;

		public AdsCount(string type,Api ads){
			this.type=type;
			this.ads=ads;
		}

		public float count{
			get{
				var key=type+":"+ads.GetInstanceID();
				if(AdsDic.ContainsKey(key)){
					return AdsDic[key];
				}
				return 0;
			}
			set{
				var key=type+":"+ads.GetInstanceID();
				AdsDic[key]=value;
			}
		}
	}

	private static List<AdsCount> ReadyAds(Param param, Type type)
	{

		var apis = TJDK.GetComponentsWithInit<Api>();
		var list=new List<AdsCount>();
		foreach (var api in apis)
		{
			var ready=api.ADReady(param, type);
			Debug.LogWarning(api.GetType()+" ready = "+ready);
			if(ready){
				var ac=new AdsCount(type.ToString(),api);
				var c=api.AdsCounter(type);
	            // A counter of 0 (the provider holds the whole share) forces the count to -1 so it
	            // sorts first. A counter of -1 (zero rate) forces 999 so it is tried last. Both
	            // assignments overwrite any earlier count.
	            if (c == 0)
	            {
	                ac.count = -1;
	            }
	            if (c == -1)
	            {
	                ac.count = 999;
	            }
				list.Add(ac);
			}
		}

		return list;
	}

	private static void ShowAds(Param param, Type type)
	{
		// Banner and normal ads show only while freeAd is true; rewarded types skip this check.
		switch(type){
			case Type.banner:
			case Type.normal:
				if (!freeAd)
				{	
					Debug.Log("freeAd = "+freeAd);
					return;
				}
				break;
		}
		var readies=ReadyAds(param, type);
        // Ascending by count, so the provider with the fewest weighted views goes first; e.g.
        // after one view each, ttad (about 1.33) is tried before gdt (4).
        readies.Sort((a, b) =>
        {
            if (a.count > b.count)
            {
                return 1;
            }
            else if (a.count < b.count)
            {
                return -1;
            }
            return 0;
        });
		foreach(var r in readies){
			Debug.LogWarning(r.ads.GetType()+" = "+r.count);
		}
		QueueShowAd(readies,param, type);
	}

	private static void QueueShowAd(List<AdsCount> readies,Param param, Type type)
	{
		if (readies.Count > 0)
		{
			// Removing the head from the shared list lets a later 没有广告 retry continue with the
			// next provider.
			var r=readies[0];
			readies.RemoveAt(0);
			// Handlers as they were before this attempt. They are restored on 没有广告, so retries do
			// not stack extra 曝光 handlers.
			var callback=param.cbi.Clone();
			param.cbi.Add(TJ.DevKit.EventType.曝光,()=>{
				var c=r.ads.AdsCounter(type);
				// A negative counter adds 999, pushing the provider to the back; a counter of 0
				// adds nothing.
				r.count+= (c<0)?999:c;
				Debug.LogWarning(r.ads.GetType()+" 曝光 counter = "+c);
			});
			// The handler restores the saved handlers and tries the next provider. When none
			// remain, the saved 没有广告 handler runs.
			param.cbi.Set(TJ.DevKit.EventType.没有广告, () =>
			{
				param.cbi=callback;
				QueueShowAd(readies, param, type);
			});
			Debug.LogWarning(r.ads.GetType()+" show ad");
			switch(type){
				case Type.banner:
					// Lets RemoveBanner ask the same provider to take the banner down.
					lastBannerApi=r.ads;
					break;
			}
			r.ads.ShowAD(param, type);
		}
		else
		{
			Debug.LogWarning(type + " no ads");
			param.cbi.Run(TJ.DevKit.EventType.没有广告);
		}
	}
	private static Api lastBannerApi;

    public static void ShowBanner()
    {
        ShowBanner(new Param {place = Place.BOTTOM | Place.CENTER});
    }
    public static void ShowBanner(Param param)
	{
        Debug.LogWarning("TJAds.ShowBanner");
        switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
                RemoveBanner(param);
                ShowAds(param, Type.banner);
                break;
        }
	}

	public static void RemoveBanner()
	{
		RemoveBanner(new Param());
	}
	public static void RemoveBanner(Param param)
	{
        Debug.LogWarning("TJAds.RemoveBanner");
        if (lastBannerApi != null)
			{
			lastBannerApi.RemoveAD(param, Type.banner);
				lastBannerApi=null;
			}
	}

	public static bool NormalReady()
	{
		return NormalReady(new Param());
	}
	public static bool NormalReady(Param param)
	{
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				return ReadyAds(param, Type.normal).Count > 0;
			default:
				// Outside iPhone and Android, readiness is a coin flip: Random.Range(0, 2) returns
				// 0 or 1.
				return UnityEngine.Random.Range(0, 2) > 0;
		}
	}

	public static void ShowNormal()
	{
		ShowNormal(new Param());
	}
	public static void ShowNormal(Param param)
    {
        Debug.LogWarning("TJAds.ShowNormal");
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
                ShowAds(param, Type.normal);
                break;
		}
	}

	public static bool RewardReady()
	{
		return RewardReady(new Param());
	}
	public static bool RewardReady(Param param)
	{
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				return ReadyAds(param, Type.reward1).Count > 0 ||
					ReadyAds(param, Type.reward2).Count > 0||
					ReadyAds(param, Type.reward3).Count > 0;
			default:
                return UnityEngine.Random.Range(0, 2) > 0;
        }
	}

	public static void ShowReward()
	{
		ShowReward(new Param());
	}

	public static void ShowReward(Param param)
	{
		Debug.LogWarning("TJAds.ShowReward");
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				// Saved before the extra handlers are added, so the final fallback runs only the
				// caller's own 没有广告 handler.
				var callback=param.cbi.Clone();
				if(param.extraAd){
					param.cbi.Add(TJ.DevKit.EventType.关闭, () =>
					{
						ShowNormal(new Param());
					});
				}
				// Falls back from reward1 to reward2 to reward3. Each 没有广告 handler sets the next
				// handler before showing the next type, and the caller's handler runs only after
				// reward3 also fails.
				param.cbi.Set(TJ.DevKit.EventType.没有广告, () =>
				{
					param.cbi.Set(TJ.DevKit.EventType.没有广告, () =>
					{
						param.cbi.Set(TJ.DevKit.EventType.没有广告, () =>
						{
							callback.Run(TJ.DevKit.EventType.没有广告);
						});
						ShowAds(param, Type.reward3);
					});
					ShowAds(param, Type.reward2);
				});
				ShowAds(param, Type.reward1);
				break;
			default:
				// Other platforms grant the reward at once without showing an ad.
				param.cbi.Run(TJ.DevKit.EventType.发放奖励);
                break;
		}
	}

	public static List<Tag> tags
	{
		get
		{
			var list = new List<Tag>();
			var apis = TJDK.GetComponentsWithInit<Api>();
			foreach (var api in apis)
			{
				list.Add(api.adTag);
			}
			return list.Distinct().ToList();
		}
	}

	private static CallbackInfo wakeUpActions = new CallbackInfo();

	public static void OnWakeUp()
	{
		wakeUpActions.Run(0);
	}

	public static void RegisterWakeUpAction(Action action)
	{
		wakeUpActions.Add(0, action);
	}

    public static bool freeAd
    {
        get
        {
            // Stored as the string "True" or "False"; defaults to true when unset.
            return bool.Parse(PlayerPrefs.GetString("TJAds.freeAd", true.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("TJAds.freeAd", value.ToString());
        }
    }
}
