/*
 * Loads a role's skin and weapon prefabs from the Resources folders Hero/<Name>/Skin and
 * Hero/<Name>/Weapon into dictionaries keyed by prefab name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Define
{
	public class Role
	{
		public string Name;

		/// <summary>
		/// Stays "Default" until set.
		/// </summary>
		public string CurrentSkin = "Default";

		public string CurrentWeapon = "Default";

		public Dictionary<string, GameObject> SkinList = new Dictionary<string, GameObject>();

		public Dictionary<string, GameObject> WeaponList = new Dictionary<string, GameObject>();

		public static Role LoadRoleInfo(string Name)
		{
			string path = "Hero/" + Name + "/Skin";
			string path2 = "Hero/" + Name + "/Weapon";
			Role result = new Role
			{
				Name = Name,
				SkinList = new Dictionary<string, GameObject>(),
				WeaponList = new Dictionary<string, GameObject>()
			};
			new Prop();
			// A folder with no prefabs gives an empty array, leaving the dictionary empty.
			GameObject[] array = Resources.LoadAll<GameObject>(path);
			foreach (GameObject gameObject in array)
			{
				// Two prefabs sharing a name make Add throw.
				result.SkinList.Add(gameObject.name, gameObject);
			}
			GameObject[] array2 = Resources.LoadAll<GameObject>(path2);
			foreach (GameObject gameObject2 in array2)
			{
				result.WeaponList.Add(gameObject2.name, gameObject2);
			}
			return result;
		}
	}
}
