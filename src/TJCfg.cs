/*
 * Static store for ad rates, ad ratios and module on/off states, plus a queue of actions waiting
 * for configuration. Getters return defaults when a key is missing. WaitForData runs the queued
 * actions once config is true or no TJCfg.Api component exists, and otherwise keeps them for a
 * later call.
 */
using System;
using System.Collections.Generic;
using VELMENEX.DevKit;
using UnityEngine;

public static class TJCfg
{
	public enum ModuleType
	{
		hutui,
		wugan,
		lockscreen,
		gdt,
		yixin
	}

	public class Api : KBI<Api>
	{
	}

	public static bool config = false;

	public static bool adOpen = false;

	private static Dictionary<string, float> adRates = new Dictionary<string, float>();
	private static Dictionary<string, float> adsRatios = new Dictionary<string, float>();
	private static Dictionary<string, string> moduleStates = new Dictionary<string, string>();

	private static List<Action> waitForDataList = new List<Action>();

	/// <summary>
	/// Returns a copy, so callers such as Rate2Counter cannot alter the stored rates.
	/// </summary>
	public static Dictionary<string, float> GetAdsRates()
	{
		var dic = new Dictionary<string, float>();
		foreach (var item in adRates)
		{
			dic[item.Key] = item.Value;
		}
		return dic;
	}
	public static void SetAdsRate(string type, float rate)
	{
		adRates[type] = rate;
	}

	public static float GetAdsRatio(string type)
	{
		if (adsRatios.ContainsKey(type))
		{
			return adsRatios[type];
		}
		// Unknown types read as 0.5; stored values are clamped, e.g. 1.5 is kept as 1.
		return 0.5f;
	}
	public static void SetAdsRatio(string type, float ratio)
	{
		adsRatios[type] = Mathf.Clamp01(ratio);
	}

	public static bool GetModuleState(ModuleType type)
	{
		return GetModuleState(type.ToString());
	}
	public static bool GetModuleState(string type)
	{
		if (moduleStates.ContainsKey(type))
		{
			// Only the exact state "off" disables a module; any other value or a missing key
			// counts as on.
			return moduleStates[type] != "off";
		}
		return true;
	}
	public static void SetModuleState(string type, string state)
	{
		moduleStates[type] = state;
	}

	public static void WaitForData(Action action)
	{
		lock (waitForDataList)
		{
			// A null action is not queued, but the call still flushes the earlier queued actions
			// when the condition holds.
			if (action != null)
			{
				waitForDataList.Add(action);
			}
			var cfgs = TJDK.GetComponentsWithInit<TJCfg.Api>();
			if (config || cfgs.Length < 1)
			{
				foreach (var a in waitForDataList)
				{
					try
					{
						a();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				waitForDataList.Clear();
			}
		}
	}
}
