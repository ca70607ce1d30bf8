/*
 * Protobuf contract for a player's whole saved record: currencies, identity, owned roles, configs,
 * collections, timestamps and PvE data, with a computed UID and a helper that grants a role.
 */
using Newtonsoft.Json;
using PVPServer.share.Logic;
using ProtoBuf;
using System.Collections.Generic;
using UnityEngine;

namespace Define
{
	[ProtoContract]
	public class AllInfo
	{
		[ProtoMember(1)]
		public int ADWatch;

		[ProtoMember(2)]
		public int GoldCoin;

		[ProtoMember(3)]
		public int Honor;

		[ProtoMember(4)]
		public int ID;

		[ProtoMember(5)]
		public string Name;

		[ProtoMember(6)]
		public string OnlyCode = string.Empty;

		[ProtoMember(7)]
		public PlayerOwn PlayerOwn;

		[ProtoMember(9)]
		public FightConfig FightConfig;

		[ProtoMember(10)]
		public AchievementList AchievementList;

		[ProtoMember(11)]
		public string OtherAttribute;

		[ProtoMember(12)]
		public HeroConfig HeroConfig;

		[ProtoMember(13)]
		public Towers Towers;

		[ProtoMember(14)]
		public Title title;

		[ProtoMember(15)]
		public long LastContralTime;

		[ProtoMember(17)]
		public long ShopFlushTime;

		[ProtoMember(18)]
		public Statistics_1 Statistics;

		[ProtoMember(19)]
		public Linked Linked;

		[ProtoMember(20)]
		public Shop Shoplist;

		/// <summary>
		/// Fields without ProtoMember, such as this one, are not written by protobuf-net and keep
		/// their initial values after deserializing.
		/// </summary>
		public string CDkey;

		/// <summary>
		/// Tag numbers, not declaration order, identify fields on the wire, so changing a tag
		/// breaks reading data already serialized.
		/// </summary>
		[ProtoMember(23)]
		public int isban;

		[ProtoMember(25)]
		public BoxList box;

		[ProtoMember(26)]
		public titleSet titleSet;

		public int newbox;

		public int unlockbox;

		public int baikestate;

		[ProtoMember(28)]
		public PVEMessage Pve;

		/// <summary>
		/// Three PvE team slots; PveGroup.GetGroup treats a null or "LOCK" entry as empty.
		/// </summary>
		public string[] PVESocket = new string[3];

		public Statistics Statistic = new Statistics();

		public long UID
		{
			get
			{
				// global:: selects the OnlyCode type, since the field OnlyCode shadows that name
				// here.
				return global::OnlyCode.IntIndex(OnlyCode, ID);
			}
		}

		public void AddOwn(string Name)
		{
			// A newly granted role starts with only the "Default" skin and an active, unlocked
			// main talent page.
			RoleInfo roleInfo = new RoleInfo();
			roleInfo.SkinInfo = new List<string>();
			roleInfo.MainTPage.isActive = true;
			roleInfo.MainTPage.isLock = false;
			roleInfo.SkinInfo.Add("Default");
			// Needs PlayerOwn and its dictionary to be non-null; an already owned name is left
			// unchanged.
			if (!PlayerOwn.playerown.ContainsKey(Name))
			{
				PlayerOwn.playerown.Add(Name, roleInfo);
			}
		}
	}
	/// <summary>
	/// Raw reply carrying a state code and a string value, outside the protobuf contract.
	/// </summary>
	public class RawAllInfo
	{
		public string stateCode;

		public string value;
	}
}
