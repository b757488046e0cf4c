using System;
using System.Collections.Generic;
using BelviNia.EvviTec.Pay;
using VELMENEX.DevKit;
using UnityEngine;

/// <summary>
/// In-app purchases through the pay plugin on the SDK object. A paid purchase is kept as owned
/// until it is consumed, so one whose delivery did not finish can be restored.
/// </summary>
public static class TJIap
{
	public class Product
	{
		public string name;
		public float price;
		public string description;
	}

	public class Param
	{
		public Product product = new Product();
		public CallbackInfo cbi = new CallbackInfo();

		public Param On<T>(TJ.DevKit.EventType type, Action<T> action)
		{
			cbi.Add(type, action);
			return this;
		}
	}

	/// <summary>
	/// Owned purchases not yet consumed, one "name|price|description" a line.
	/// </summary>
	private static List<string> owned
	{
		get
		{
			var text = PlayerPrefs.GetString("TJIap.owned");
			return text.Length > 0 ? new List<string>(text.Split('\n')) : new List<string>();
		}
		set
		{
			PlayerPrefs.SetString("TJIap.owned", string.Join("\n", value));
		}
	}

	public static void Purchase(Param param)
	{
		var pays = TJDK.GetComponentsWithInit<PayBase>();
		if (pays.Length < 1)
		{
			Debug.LogWarning("TJIap no pay plugin");
			param.cbi.Run(TJ.DevKit.EventType.不发奖励);
			return;
		}
		var product = param.product;
		pays[0].Pay(product.price.ToString(), product.name, product.description, paid =>
		{
			if (!paid)
			{
				param.cbi.Run(TJ.DevKit.EventType.不发奖励);
				return;
			}
			var list = owned;
			list.Add(product.name + "|" + product.price + "|" + product.description);
			owned = list;
			param.cbi.Run(TJ.DevKit.EventType.发放奖励);
			Consume(param);
		});
	}

	public static void QueryAll(Param param)
	{
		var list = new List<Param>();
		foreach (var line in owned)
		{
			var s = line.Split('|');
			var p = new Param();
			p.product.name = s[0];
			p.product.price = float.Parse(s[1]);
			p.product.description = s[2];
			list.Add(p);
		}
		param.cbi.Run(TJ.DevKit.EventType.结束, list);
	}

	public static void Consume(Param param)
	{
		var list = owned;
		var i = list.FindIndex(line => line.Split('|')[0] == param.product.name);
		if (i >= 0)
		{
			list.RemoveAt(i);
			owned = list;
			Debug.Log("TJIap consumed " + param.product.name);
		}
	}
}
