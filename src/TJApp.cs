/*
 * Quits through an IQuit component on TJDK.GO when one exists, otherwise through TJTools, and
 * exposes Manager.instance.channel.
 */
using BelviNia.EvviTec.Tools;
using VELMENEX.DevKit;
using VELMENEX.DevKit.APP;
using UnityEngine;

public static class TJApp
{
	public interface IQuit{
		void Quit();
	}

	public static void Quit()
	{
		var iq = TJDK.GO.GetComponent<IQuit>();
		if(iq!=null){
			iq.Quit();
		} else{
			TJTools.Instance.QuitGame();
		}
	}

	public static string channel
	{
		get
		{
			return Manager.instance.channel;
		}
	}
}
