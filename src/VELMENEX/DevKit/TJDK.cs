using UnityEngine;

namespace VELMENEX.DevKit
{
	public static class TJDK
	{
		private static GameObject go;

		/// <summary>
		/// The SDK's object "TJSDK": found in the scene, else created and kept across loads.
		/// </summary>
		public static GameObject GO
		{
			get
			{
				if (go == null)
				{
					go = GameObject.Find("TJSDK");
				}
				if (go == null)
				{
					go = new GameObject("TJSDK");
					Object.DontDestroyOnLoad(go);
				}
				return go;
			}
		}

		public static T[] GetComponentsWithInit<T>() where T : KBI<T>
		{
			var list = GO.GetComponents<T>();
			foreach (var kbi in list)
			{
				kbi.InitOnce();
			}
			return list;
		}
	}
}
