/*
 * Log stores every object in LogList, which only grows, and also forwards it to Debug.Log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Define
{
	public class SDebug
	{
		public static bool ShowLog = true;

		public static List<object> LogList = new List<object>();

		public static void Log(object obj)
		{
			LogList.Add(obj);
			Debug.Log(obj);
		}

		public static void Update(string msg)
		{
		}
	}
}
