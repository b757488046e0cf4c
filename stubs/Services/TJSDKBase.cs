// Stand-in for the SDK's analytics and toast service: toasts and events are written to the log.
using System.Collections.Generic;
using UnityEngine;

namespace TJ.DevKit
{
	public class TJSDKBase
	{
		public static readonly TJSDKBase Instance = new TJSDKBase();

		public void ShowToast(string text)
		{
			Debug.Log("Toast: " + text);
		}

		public void AnalyzeEvent(string name, Dictionary<string, object> data = null)
		{
			Debug.Log("Analytics: " + name);
		}

		public void AnalyzeStartLevel(string name)
		{
			Debug.Log("Analytics start level: " + name);
		}

		public void AnalyzeFinishLevel(string name)
		{
			Debug.Log("Analytics finish level: " + name);
		}

		public void AnalyzeFailLevel(string name)
		{
			Debug.Log("Analytics fail level: " + name);
		}

		public bool IsIncentReady()
		{
			return TJAds.RewardReady();
		}
	}
}
