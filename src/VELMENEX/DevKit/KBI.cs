using UnityEngine;

namespace VELMENEX.DevKit
{
	/// <summary>
	/// Base of the SDK's modules on the SDK object; TJDK runs OnInit once, before it first hands
	/// the module out.
	/// </summary>
	public class KBI<T> : MonoBehaviour
	{
		private bool inited = false;

		public void InitOnce()
		{
			if (inited)
			{
				return;
			}
			inited = true;
			OnInit();
		}

		protected virtual void OnInit()
		{
		}
	}
}
