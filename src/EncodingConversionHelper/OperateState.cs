/*
 * Tracks, for each kind of control effect, which buffs currently affect a unit, and answers
 * whether each action is still allowed. Add files a buff into one of ten tables chosen by its
 * effect, along with a flag taken from its main value. Remove drops the buff from that same table.
 * Every permission property runs the shared Able check on its own table, and that check also
 * purges buffs whose Base reports IsEnd, so reading a property can shrink the tables. Entries
 * leave only through Remove or through such a read.
 */
using Define;
using System.Collections.Generic;
using Define.Buff;

namespace Define
{
    public class OperateState
    {
        /// <summary>
        /// Scratch flag shared by all Able calls. Each check of a non-empty table resets it, then
        /// ORs in the flags of the buffs still running.
        /// </summary>
        private bool temp = false;
        /// <summary>
        /// Each table maps a buff to the flag stored by Add. Stops is filled by Stop buffs and read
        /// by Moveable.
        /// </summary>
        Dictionary<SubBuff, bool> Stops = new Dictionary<SubBuff, bool>();
        Dictionary<SubBuff, bool> Silences = new Dictionary<SubBuff, bool>();
        Dictionary<SubBuff, bool> Disarms = new Dictionary<SubBuff, bool>();
        Dictionary<SubBuff, bool> Locks = new Dictionary<SubBuff, bool>();
        /// <summary>
        /// Filled by Break buffs and read by Breakable.
        /// </summary>
        Dictionary<SubBuff, bool> HeadHit = new Dictionary<SubBuff, bool>();
        Dictionary<SubBuff, bool> Stun = new Dictionary<SubBuff, bool>();
        Dictionary<SubBuff, bool> Assist = new Dictionary<SubBuff, bool>();
        Dictionary<SubBuff, bool> Absorb = new Dictionary<SubBuff, bool>();
        /// <summary>
        /// Filled by Invincible buffs and read by Damagedable.
        /// </summary>
        Dictionary<SubBuff, bool> Dmg = new Dictionary<SubBuff, bool>();
        /// <summary>
        /// Filled by Immortal buffs and read by CanDie.
        /// </summary>
        Dictionary<SubBuff, bool> Mortal = new Dictionary<SubBuff, bool>();
        /// <summary>
        /// Grants when no running buff is left in the table, or when at least one running buff
        /// carries a true flag. A table of only false flags denies. Example: running flags {false,
        /// true} give true and {false} gives false. A table holding one ended buff is purged and
        /// then grants.
        /// </summary>
        private bool Able(Dictionary<SubBuff, bool> Dic)
        {
            // An empty table skips the scan and grants at once.
            if (Dic.Count == 0)
            {
                return true;
            }
            temp = false;
            // Ended buffs are collected first and removed after the loop, because removing from a
            // Dictionary while enumerating its Keys throws.
            List<SubBuff> tmp = new List<SubBuff>();
            foreach (SubBuff key in Dic.Keys)
            {
                if (!key.Base.IsEnd)
                {
                    temp |= Dic[key];
                }
                else
                {
                    tmp.Add(key);
                }
            }
            for (int i = 0; i < tmp.Count; i++)
            {
                // Remove chooses the table by the buff's effect, the same choice Add made, so the
                // purge empties entries from Dic itself.
                Remove(tmp[i]);
            }
            // Dic.Count is read after the purge, so a table emptied by it grants even though temp
            // is still false.
            return Dic.Count == 0 || temp;
        }
        public bool Moveable
        {
            get
            {
                return Able(Stops);
            }
        }
        public bool Skillable
        {
            get
            {
                return Able(Silences);
            }
        }
        public bool Aimable
        {
            get
            {
                return Able(Disarms);
            }
        }
        /// <summary>
        /// Reads the Locks table, which Lock buffs fill.
        /// </summary>
        public bool Swithable
        {
            get
            {
                return Able(Locks);
            }
        }
        public bool Breakable
        {
            get
            {
                return Able(HeadHit);
            }
        }
        public bool IsNotStun
        {
            get
            {
                return Able(Stun);
            }
        }
        public bool Assistable
        {
            get
            {
                return Able(Assist);
            }
        }
        public bool Absorbable
        {
            get
            {
                return Able(Absorb);
            }
        }
        public bool Damagedable
        {
            get
            {
                return Able(Dmg);
            }
        }
        public bool CanDie
        {
            get
            {
                return Able(Mortal);
            }
        }
        /// <summary>
        /// Stores the flag as true only when MainValue.GetValue(0) equals 1. A buff already in its
        /// table keeps its first flag, so a second Add for it changes nothing. Effects outside the
        /// ten listed cases are not tracked at all.
        /// </summary>
        public void Add(SubBuff buff)
        {
            switch (buff.data.BuffEffect)
            {
                case BuffEffect.Disarm:
                    if (!Disarms.ContainsKey(buff))
                    {
                        Disarms.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case BuffEffect.Silence:
                    if (!Silences.ContainsKey(buff))
                    {
                        Silences.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case BuffEffect.Stop:
                    if (!Stops.ContainsKey(buff))
                    {
                        Stops.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case Define.Buff.BuffEffect.Break:
                    if (!HeadHit.ContainsKey(buff))
                    {
                        HeadHit.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case Define.Buff.BuffEffect.Lock:
                    if (!Locks.ContainsKey(buff))
                    {
                        Locks.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case Define.Buff.BuffEffect.Stun:
                    if (!Stun.ContainsKey(buff))
                    {
                        Stun.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case Define.Buff.BuffEffect.Assist:
                    if (!Assist.ContainsKey(buff))
                    {
                        Assist.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case Define.Buff.BuffEffect.Absorb:
                    if (!Absorb.ContainsKey(buff))
                    {
                        Absorb.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case Define.Buff.BuffEffect.Invincible:
                    if (!Dmg.ContainsKey(buff))
                    {
                        Dmg.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                case Define.Buff.BuffEffect.Immortal:
                    if (!Mortal.ContainsKey(buff))
                    {
                        Mortal.Add(buff, buff.data.MainValue.GetValue(0) == 1);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Dictionary.Remove returns false instead of throwing when the buff is absent. Removing
        /// twice, or removing an untracked effect, therefore does nothing.
        /// </summary>
        public void Remove(SubBuff buff)
        {
            switch (buff.data.BuffEffect)
            {
                case BuffEffect.Disarm:
                    Disarms.Remove(buff);
                    break;
                case BuffEffect.Silence:
                    Silences.Remove(buff);
                    break;
                case BuffEffect.Stop:
                    Stops.Remove(buff);
                    break;
                case Define.Buff.BuffEffect.Break:
                    HeadHit.Remove(buff);
                    break;
                case Define.Buff.BuffEffect.Lock:
                    Locks.Remove(buff);
                    break;
                case Define.Buff.BuffEffect.Stun:
                    Stun.Remove(buff);
                    break;
                case Define.Buff.BuffEffect.Assist:
                    Assist.Remove(buff);
                    break;
                case Define.Buff.BuffEffect.Absorb:
                    Absorb.Remove(buff);
                    break;
                case Define.Buff.BuffEffect.Invincible:
                    Dmg.Remove(buff);
                    break;
                case Define.Buff.BuffEffect.Immortal:
                    Mortal.Remove(buff);
                    break;
                default:
                    break;
            }
        }
    }
}
