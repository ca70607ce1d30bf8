/*
 * Per-role bullet configuration parsed from raw table rows. Pipe-separated strings become arrays
 * indexed by storage level. StorageLevel maps a charge time to a level. DmgParam, GetSpeed and
 * FullStorage use that level to pick damage multipliers, speeds and the full-charge check.
 */
using System.Collections.Generic;
using System.Linq;
using Define;
using Math = System.Math;
using PlayerInfo = Define.Shero;

namespace PVPServer.share.Logic
{
    public class RawRole
    {
        public HeroType RoleName;
        public Data_RawRole_Body BodyInfo;
        public Data_RawRole_Weapon WeaponInfo;
        public Bullet BulletInfo;
        public Data_RawRole_Skill Skill;
        public List<string> SkinSet = new List<string>();
        /// <summary>
        /// Most arrays here are indexed by storage level. The debuff arrays stay null when their
        /// source string is empty, and SBullet checks for null before indexing them.
        /// </summary>
        public class Bullet
        {
            public HeroType RoleName;
            public BulletHit BHtype;
            public float MaxBullet;
            public float[] StorageSet;
            public float[] hitpartset;
            public float[] DmgSet;
            public float[] SpeedSet;
            public float BulletBodyDmgAS;
            public float BulletDmgASMaxTime;
            public float BulletHeadDamage;
            public string[] DebuffOnHitHead;
            public string[] DebuffOnHitBody;
            public string[] DebuffOnHit;
            public string[] DebuffAfterHit;
			public string[] DebuffOnSkillHit;
            public float BulletGravity;
            public Bullet(Data_RawRole_Bullet Raw)
            {
                RoleName = Raw.RoleName;
                MaxBullet = Raw.MaxBullet;
                BHtype = Raw.BBHitType;
                BulletBodyDmgAS = Raw.BulletBodyDmgAS;
                BulletDmgASMaxTime = Raw.BulletDmgASMaxTime;
                BulletHeadDamage = Raw.BulletHeadDamage;
                BulletGravity = Raw.BulletGravity;
                // "ByValue" leaves StorageSet null. StorageLevel then returns -1, and damage
                // scales continuously with charge time instead of by level.
                if (Raw.StorageTime != "ByValue")
                {
                    StorageSet = Data.GetFloats(Raw.StorageTime, '|');
                }
                hitpartset = Data.GetFloats(Raw.BulletHitPart, '|');
                DmgSet = Data.GetFloats(Raw.BulletBodyDmg, '|');
                SpeedSet = Data.GetFloats(Raw.BulletSpeed, '|');
                if (Raw.DebuffOnHitHead != string.Empty)
                {
                    DebuffOnHitHead = Raw.DebuffOnHitHead.Split('|');
                }
                if (Raw.DebuffOnHitBody != string.Empty)
                {
                    DebuffOnHitBody = Raw.DebuffOnHitBody.Split('|');
                }
                if (Raw.DebuffOnHit != string.Empty)
                {
                    DebuffOnHit = Raw.DebuffOnHit.Split('|');
                }
                if (Raw.DebuffAfterHit != string.Empty)
                {
                    DebuffAfterHit = Raw.DebuffAfterHit.Split('|');
                }
				if (Raw.DebuffOnSkillHit != string.Empty) 
				{
					DebuffOnSkillHit = Raw.DebuffOnSkillHit.Split('|');
				}
            }
            /// <summary>
            /// 返回等级
            /// -1表示无蓄力设置，无等级
            /// 0表示基础等级
            /// </summary>
            public int StorageLevel(float time)
            {
                if (StorageSet == null)
                {
                    return -1;
                }
                for (int i = 0; i < StorageSet.Length; i++)
                {
                    if (time >= StorageSet[StorageSet.Length - 1 - i])
                    {
                        return StorageSet.Length - 1 - i;
                    }
                }
                return 0;
            }
            public float DmgParam(int hitpart, HitBody hiton,float storagetime, int truelevel)
            {
                // The computed level is used only to detect -1. Table lookups use truelevel.
                int level = StorageLevel(storagetime);
                float res = 1;
                if (level == -1)
                {
                    // Example: BulletBodyDmgAS 0.5, BulletDmgASMaxTime 2 and a charge of 3 seconds
                    // gives min(3, 2) × 0.5 + 1 = 2.
                    res = Math.Min(storagetime, BulletDmgASMaxTime) * BulletBodyDmgAS + 1;
                }
                else if (truelevel >= DmgSet.Length)
                {
                    // Levels beyond the damage table use its last entry.
                    res = DmgSet.Last();
                }
                else
                {
                    res = DmgSet[truelevel];
                }
                // The hit-part multiplier applies in every case. A head hit then multiplies by
                // BulletHeadDamage on top.
                res *= hitpartset[hitpart];
                if (hiton == HitBody.Head)
                {
                    res *= BulletHeadDamage;
                }
                return res;
            }
            
            /// <summary>
            /// Level -1 (no storage) uses the first speed. Levels past the end of the table use the
            /// last speed.
            /// </summary>
            public float GetSpeed(int level)
            {
                if (level == -1)
                {
                    return SpeedSet[0];
                }
                else
                {
                    if (level >SpeedSet.Length - 1)
                    {
                        return SpeedSet[SpeedSet.Length - 1];
                    }
                    else {
                        return SpeedSet[level];
                    }
                }
            }
            public float GetSpeed(float time)
            {
                return GetSpeed(StorageLevel(time));
            }
            /// <summary>
            /// Roles without storage thresholds are never fully charged. Bazooka measures full
            /// charge against BulletDmgASMaxTime, and every other role against its highest
            /// threshold. Both comparisons are strict.
            /// </summary>
            public bool FullStorage(float time)
            {
                if (StorageSet == null)
                {
                    return false;
                }
                else
                {
                    if (RoleName == HeroType.Bazooka)
                    {
                        return time > BulletDmgASMaxTime;
                    }
                    else
                    {
                        return time > StorageSet.Last();
                    }
                }
            }
        }
    }
}
