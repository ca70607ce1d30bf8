/*
 * Pairs a GameObject with a name; both fields start null.
 */
using UnityEngine;

namespace Define
{
	public class Prop
	{
		public GameObject Obj;

		public string Name;
	}
}
