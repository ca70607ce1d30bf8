/*
 * Holds one PVE slot's role, skin and weapon, and moves them to and from the shared
 * CrossScene.AllInfo tables. GetInfo reads a slot by index and SetInfo writes one back. A locked
 * slot is stored as the marker "LOCK" and an empty slot as null.
 */
using UnityEngine;

namespace Define
{
	public class Info
	{
		public bool isLock = true;

		public string Role;

		public string Skin;

		public string Weapon;

		public Info GetInfo(int Socket)
		{
			Info info = new Info
			{
				Role = CrossScene.AllInfo.PVESocket[Socket]
			};
			// A locked slot yields a fresh Info, whose isLock defaults to true.
			if (info.Role == "LOCK")
			{
				return new Info();
			}
			if (info.Role == null)
			{
				info.isLock = false;
				return info;
			}
			info.isLock = false;
			info.Skin = CrossScene.AllInfo.PlayerOwn.playerown[info.Role].CurrentSkin;
			info.Weapon = CrossScene.AllInfo.PlayerOwn.playerown[info.Role].CurrentWeapon;
			return info;
		}

		public void SetInfo(int Socket)
		{
			// isLock overrides every other field; an empty Role clears the slot.
			if (isLock)
			{
				CrossScene.AllInfo.PVESocket[Socket] = "LOCK";
				return;
			}
			if (string.IsNullOrEmpty(Role))
			{
				CrossScene.AllInfo.PVESocket[Socket] = null;
				return;
			}
			CrossScene.AllInfo.PVESocket[Socket] = Role;
			CrossScene.AllInfo.PlayerOwn.playerown[Role].CurrentSkin = Skin;
			CrossScene.AllInfo.PlayerOwn.playerown[Role].CurrentWeapon = Weapon;
		}
	}
}
