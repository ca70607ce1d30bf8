/*
 * PveGroup builds the PvE team from the three PVESocket slots, taking each role's owned skin and
 * main-page talents from CrossScene.PlayerOwn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Define
{
	public static class PveGroup
	{
		public static List<SingleRole> GetGroup()
		{
			List<SingleRole> list = new List<SingleRole>();
			for (int i = 0; i < 3; i++)
			{
				// Logs the whole slot array on each of the three passes.
				Debug.Log(Json.GetJson(CrossScene.AllInfo.PVESocket));
				// Null and "LOCK" slots are skipped, so the list can hold zero to three roles.
				if (CrossScene.AllInfo.PVESocket[i] != null && !(CrossScene.AllInfo.PVESocket[i] == "LOCK"))
				{
					SingleRole singleRole = new SingleRole
					{
						Name = CrossScene.AllInfo.PVESocket[i]
					};
					// Falls back to "Default" when the current skin is not among owned skins; the
					// slot name must be a key in PlayerOwn.
					singleRole.Skin = (CrossScene.PlayerOwn[singleRole.Name].SkinInfo.Contains(CrossScene.PlayerOwn[singleRole.Name].CurrentSkin) ? CrossScene.PlayerOwn[singleRole.Name].CurrentSkin : "Default");
					singleRole.TalentList = new List<SingleRole.Talent>();
					// Only the main page contributes talents; with the vice page active the list
					// stays empty, and Weapon is never set.
					if (CrossScene.PlayerOwn[singleRole.Name].MainTPage.isActive)
					{
						for (int j = 0; j < CrossScene.PlayerOwn[singleRole.Name].MainTPage.Sockets.Length; j++)
						{
							if (CrossScene.PlayerOwn[singleRole.Name].MainTPage.Sockets[j].ID != null)
							{
								SingleRole.Talent talent = new SingleRole.Talent
								{
									Name = CrossScene.PlayerOwn[singleRole.Name].MainTPage.Sockets[j].ID
								};
								// A nonzero LearnTime counts one level less: Level 3 with
								// LearnTime set gives 2, with LearnTime 0 gives 3.
								talent.Level = ((CrossScene.PlayerOwn[singleRole.Name].TalentList[talent.Name].LearnTime == 0) ? CrossScene.PlayerOwn[singleRole.Name].TalentList[talent.Name].Level : (CrossScene.PlayerOwn[singleRole.Name].TalentList[talent.Name].Level - 1));
								singleRole.TalentList.Add(talent);
							}
						}
					}
					list.Add(singleRole);
				}
			}
			return list;
		}
	}
	public class SingleRole
	{
		public string Name;

		public string Skin;

		public string Weapon;

		public List<Talent> TalentList;

		public class Talent
		{
			public string Name;

			public int Level;
		}
	}
}
