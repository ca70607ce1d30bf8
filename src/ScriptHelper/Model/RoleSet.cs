/*
 * RoleSets copies each owned role's current skin, weapon and active talent page from
 * CrossScene.PlayerOwn into Sets.
 */
using System.Collections.Generic;

namespace Define
{
	public class RoleSets
	{
		public Dictionary<string, RoleSet> Sets = new Dictionary<string, RoleSet>();

		public void GetValue()
		{
			foreach (string item in CrossScene.PlayerOwn.Keys)
			{
				// Page is "Main" when the main page is active, otherwise "Vice".
				RoleSet value = new RoleSet
				{
					Skin = CrossScene.PlayerOwn[item].CurrentSkin,
					Weapon = CrossScene.PlayerOwn[item].CurrentWeapon,
					Page = ((!CrossScene.PlayerOwn[item].MainTPage.isActive) ? "Vice" : "Main")
				};
				// Add throws on a repeated key, so calling GetValue on an already filled Sets
				// fails.
				Sets.Add(item, value);
			}
		}
	}
	public class RoleSet
	{
		public string Skin;

		public string Weapon;

		public string Page;
	}
}
