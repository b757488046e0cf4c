/*
 * Searches a GameObject's descendants by name, depth first; the generic form returns that
 * descendant's component of type T, or default when no descendant matches.
 */
using UnityEngine;

namespace TJSDK
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// The first descendant of that name, depth first, or null.
		/// </summary>
		public static GameObject FindChild(this GameObject go, string name)
		{
			for (int i = 0; i < go.transform.childCount; i++)
			{
				var child = go.transform.GetChild(i).gameObject;
				if (child.name == name)
				{
					return child;
				}
				// Descends before moving to the next sibling, so a match deep under an earlier
				// child wins over a direct later child.
				var found = child.FindChild(name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static T FindChild<T>(this GameObject go, string name)
		{
			var child = go.FindChild(name);
			return child == null ? default(T) : child.GetComponent<T>();
		}
	}
}
