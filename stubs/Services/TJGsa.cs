// Stand-in for the analytics service: events are written to the log.
using UnityEngine;

public static class TJGsa
{
	public class Param
	{
		public string id;
	}

	public static void Event(Param param)
	{
		Debug.Log("Gsa: " + param.id);
	}
}
