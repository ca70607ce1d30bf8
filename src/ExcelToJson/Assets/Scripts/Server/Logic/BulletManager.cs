/*
 * Keeps server-side bullet state. BulletManager gives each registered bullet, and any copies, the
 * next integer ID under a lock on its dictionary, and builds a ServerFire message from the
 * registered bullet. It also looks bullets up by ID and purges expired ones in Clean. SBullet
 * holds one bullet's firing data, derives its level from storage time and loads per-trigger buff
 * names from role data. It also records which hit parts it has damaged, so CanHit can refuse
 * repeat hits.
 */
using System;
using System.Collections.Generic;
using Define;
namespace PVPServer.share.Logic
{
    using PlayerInfo = Define.Shero;
    public class BulletManager
    {
        private int Round;
		/// <summary>
		/// Starts at -1 so the first registered bullet gets ID 0; it is only ever incremented,
		/// under the BulletDic lock.
		/// </summary>
		public int Current = -1;
        /// <summary>
        /// Holds keys only while Clean runs and is reset to null afterwards.
        /// </summary>
        public List<int> Delete;
        public Dictionary<int, SBullet> BulletDic = new Dictionary<int, SBullet>();
        public BulletManager(int round)
        {
            Round = round;
        }
        public void Clean()
        {
            // Expired keys are gathered first and removed in a second loop, because removing from
            // a Dictionary while enumerating it throws InvalidOperationException.
            Delete = new List<int>();
            lock (BulletDic)
            {
                foreach (KeyValuePair<int, SBullet> kv in BulletDic)
                {
                    if (kv.Value.IsDead)
                    {
                        Delete.Add(kv.Key);
                    }
                }
                for (int i = 0; i < Delete.Count; i++)
                {
                    BulletDic.Remove(Delete[i]);
                }
            }
            Delete = null;
        }
        /// <summary>
        /// Assigns consecutive IDs: with Current at 4 and copy 2, the bullet gets 5 and its copies
        /// 6 and 7. The returned ServerFire carries only the original's ID, with bsp passed through
        /// as SpeedParam.
        /// </summary>
        public ServerFire Regist(SBullet bullet, float bsp = 1, int copy = 0)
        {
            lock (BulletDic)
            {
                Current += 1;
                bullet.ID = Current;
                BulletDic.Add(Current, bullet);
                for (int i = 0; i < copy; i++)
                {
                    Current += 1;
                    BulletDic.Add(Current, new SBullet(bullet,Current));
                }
            }
            ServerFire fire = new ServerFire()
            {
                BulletID = bullet.ID,
                FireStart = bullet.Start,
                TowerPos = bullet.TowerPos,
                AimValue = bullet.AimValue,
                Skill = bullet.Skilled,
                Level = bullet.Level,
                Moving = bullet.Moving,
                AngleSkew = bullet.AngleSkew,
                SpeedParam = bsp
            };
            return fire;
        }
            
        /// <summary>
        /// Returns null when the ID was never registered or has already been purged by Clean.
        /// </summary>
        public SBullet Bullet(int ID)
        {
            lock (BulletDic)
            {
                if (BulletDic.ContainsKey(ID))
                {
                    return BulletDic[ID];
                }
            }
            return null;
        }
    }
    public class SBullet
    {
        public int ID;
        public DateTime Start;
        public HeroType Type;
        public float DmgParam;
        public float LifeTime;
        public float StorageTime;
        public bool Skilled;
        public Pos_x100 TowerPos;
        public int AimValue;
        public float AngleSkew;
        public bool Moving;
        public int Level;
        public BulletHit BHtype;
        public PlayerInfo Source;
        /// <summary>
        /// Maps each trigger to the buff names applied when that trigger fires; filled through
        /// CarryBuff.
        /// </summary>
        public Dictionary<BDTriggle, List<string>> BuffCarryer = new Dictionary<BDTriggle, List<string>>();
        public List<int> Hitted = new List<int>();
        /// <summary>
        /// Hit parts this bullet has already been accepted on; CanHit reads and appends to it.
        /// </summary>
        public List<HitBody> Dmged = new List<HitBody>();
        public SBullet(PlayerInfo hero,HeroType type, float dmg, float lifetime,DateTime start,float storagetime, bool skilled, bool moving, Pos_x100 tower, int av,List<string> buffafternhit,float angleskew = 0)
        {
            Source = hero;
            ID = -1;
            DmgParam = dmg;
            Start = start;
            Type = type;
            LifeTime = lifetime;
            StorageTime = storagetime;
            Skilled = skilled;
            // Per-hero bullet settings; the level and every per-level debuff list below are read
            // from here.
            RawRole.Bullet bulletdata = Data.RawRole[type].BulletInfo;
            BHtype = bulletdata.BHtype;
            Level = bulletdata.StorageLevel(StorageTime);
            Moving = moving;
            TowerPos = tower;
            AimValue = av;
			AngleSkew = angleskew;
            // Negative levels are clamped to 0 before indexing the per-level debuff arrays, so
            // Level -1 reads entry 0.
            int tmp = Level <= 0 ? 0 : Level;
            if (bulletdata.DebuffOnHit != null)
            {
                CarryBuff(BDTriggle.Hit, bulletdata.DebuffOnHit[tmp]);
            }
            if (bulletdata.DebuffAfterHit != null)
            {
                CarryBuff(BDTriggle.FirmHitting, bulletdata.DebuffAfterHit[tmp]);
            }
            if (buffafternhit != null)
			{ 
                // Caller-supplied names are appended after any FirmHitting entry already taken
                // from the role data.
                for (int i = 0; i < buffafternhit.Count; i++)
                {
                    CarryBuff(BDTriggle.FirmHitting, buffafternhit[i]);
                }
            }
            if (bulletdata.DebuffOnHitBody != null)
            {
                CarryBuff(BDTriggle.HitBody, bulletdata.DebuffOnHitBody[tmp]);
            }
            if (bulletdata.DebuffOnHitHead != null)
            {
                CarryBuff(BDTriggle.HitHead, bulletdata.DebuffOnHitHead[tmp]);
            }
            if (bulletdata.DebuffOnSkillHit != null)
            {
                CarryBuff(BDTriggle.SkillHit, bulletdata.DebuffOnSkillHit[tmp]);
            }
        }
        /// <summary>
        /// Builds a copy with a new ID. BuffCarryer is the same dictionary object as the source's,
        /// so CarryBuff on either affects both. Hitted and Dmged come from field initializers, so
        /// each copy tracks its hits separately.
        /// </summary>
        public SBullet(SBullet sourse,int id)
        {
            ID = id;
            Source = sourse.Source;
            DmgParam = sourse.DmgParam;
            Start = sourse.Start;
            Type = sourse.Type;
            LifeTime = sourse.LifeTime;
            StorageTime = sourse.StorageTime;
            Skilled = sourse.Skilled;
            Moving = sourse.Moving;
            BHtype = sourse.BHtype;
            Level = sourse.Level;
            TowerPos = sourse.TowerPos;
            AimValue = sourse.AimValue;
            AngleSkew = sourse.AngleSkew;
            BuffCarryer = sourse.BuffCarryer;
        }
        public bool IsDead
        {
            get
            {
                // Expired once the elapsed time since Start exceeds LifeTime: with LifeTime 2, the
                // bullet is dead 2.5 seconds after Start.
                return (XTime.Now - Start).TotalSeconds > LifeTime;
            }
        }
        /// <summary>
        /// Bazooka and Blackman accept each distinct part once. Firemagic, Clown and Qigong always
        /// accept Body, and their other parts fall through to the general rule.
        /// </summary>
        public bool CanHit(HitBody on)
        {
            switch (Type)
            {
                    
                case HeroType.Bazooka:
                    if (!Dmged.Contains(on))
                    {
                        Dmged.Add(on);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case HeroType.Firemagic:
                    if (on == HitBody.Body)
                    {
                        return true;
                    }
                    break;
                case HeroType.Blackman:
                    if (!Dmged.Contains(on))
                    {
                        Dmged.Add(on);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case HeroType.Clown:
                    if (on == HitBody.Body)
                    {
                        return true;
                    }
                    break;
                case HeroType.Qigong:
                    if (on == HitBody.Body)
                    {
                        return true;
                    }
                    break;
            }
            // Under the general rule, the first part hit is recorded and accepted. Once Dmged
            // holds any entry, every later call reaching here returns false.
            if (Dmged.Count > 0)
            {
                if (Dmged.Count == 1 && Dmged[0] == HitBody.Tower && on == HitBody.TowerBuff )
                {
                    if (on == HitBody.Body)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }
            else
            {
                Dmged.Add(on);
                return true;
            }
        }
        /// <summary>
        /// Returns the stored list itself rather than a copy, or null when nothing is carried for
        /// that trigger.
        /// </summary>
        public List<string> GetBuffs(BDTriggle triggle)
        {
            if (BuffCarryer.ContainsKey(triggle))
            {
                return BuffCarryer[triggle];
            }
            return null;
        }
        public void CarryBuff(BDTriggle triggle,string name)
        {
            // Creates the list the first time a trigger is used, so repeated names accumulate in
            // order.
            if (!BuffCarryer.ContainsKey(triggle))
            {
                BuffCarryer.Add(triggle, new List<string>());
            }
            BuffCarryer[triggle].Add(name);
        }
    }
}
