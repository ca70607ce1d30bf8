/*
 * Role-related models: the protobuf-serialized RoleInfo with skins, weapons and two talent pages,
 * plain talent types, and a battle Summary of counters.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Define
{
	public class TalentX
	{
		public int Level;

		public long LearnTime;
	}
	public class TalentSocket
	{
		public string ID;

		/// <summary>
		/// New sockets start locked.
		/// </summary>
		public bool isLock = true;
	}

	public class TalentPage
	{
		public bool isActive;

		public bool isLock = true;

		/// <summary>
		/// Three slots, all null until assigned; code reading Sockets[j].ID needs them filled.
		/// </summary>
		public TalentSocket[] Sockets = new TalentSocket[3];
	}
	public class RoleTalent
	{
		public string RoleName;

		public string TalentList;
	}
	[ProtoContract]
	public class RoleInfo
	{
		[ProtoMember(1)]
		public string ID;

		[ProtoMember(2)]
		public string CurrentSkin;

		[ProtoMember(3)]
		public string CurrentWeapon;

		/// <summary>
		/// MainTPage, ViceTPage and TalentList carry no ProtoMember tag, so protobuf-net neither
		/// writes nor restores them; tag 4 is unused.
		/// </summary>
		public TalentPage MainTPage = new TalentPage();

		[ProtoMember(5)]
		public List<string> SkinInfo;

		[ProtoMember(6)]
		public bool isLock;

		[ProtoMember(7)]
		public Dictionary<string, Weapon> WeaponInfo;

		public TalentPage ViceTPage = new TalentPage();

		/// <summary>
		/// Keyed by talent ID; PveGroup reads Level and LearnTime from here for each socketed
		/// talent.
		/// </summary>
		public Dictionary<string, TalentX> TalentList = new Dictionary<string, TalentX>();
    }
    /// <summary>
    /// 战全数据统计
    /// </summary>
    public class Summary
    {
        /// <summary>
        /// 胜利
        /// </summary>
        public int Win;
        /// <summary>
        /// 失败
        /// </summary>
        public int Lose;

        //战力系统
        /// <summary>
        /// 最大连击数
        /// </summary>
        public int MaxCombo;
        /// <summary>
        /// 总击杀数
        /// </summary>
        public int TotalShot;
        /// <summary>
        /// 击杀总数(拉伯顿对决)
        /// </summary>
        public int Shot;
        /// <summary>
        /// 爆头击杀总数
        /// </summary>
        public int HeadShot;
    }
}
