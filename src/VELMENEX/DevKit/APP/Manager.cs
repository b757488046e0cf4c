using UnityEngine;

namespace VELMENEX.DevKit.APP
{
	public class Manager : MonoBehaviour
	{
		/// <summary>
		/// The store the build is for: "huawei", "vivo", "oppo", "4399", "43992", or none.
		/// </summary>
		public string channel = "";

		public static Manager instance
		{
			get
			{
				var manager = TJDK.GO.GetComponent<Manager>();
				if (manager == null)
				{
					manager = TJDK.GO.AddComponent<Manager>();
				}
				return manager;
			}
		}
	}
}
