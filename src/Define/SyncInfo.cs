/*
 * Client-to-server sync messages serialized with protobuf-net, with each field bound to a fixed
 * ProtoMember tag that must stay stable for both ends to agree. Each static builder wraps one new
 * SyncInfo in a new single-element list and sets IsLeft, an InfoID and one action payload.
 * Payloads left null are not written, so the field that is present tells the receiver which action
 * the message carries. _Test, AV and Emoji always use InfoID -1, while the other builders take the
 * caller's index.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Define
{
    /// <summary>
    /// 客户端同步到server的信息
    /// </summary>
    [ProtoContract]
    public class SyncInfo
    {
        /// <summary>
        /// 同步信息ID
        /// </summary>
        [ProtoMember(1)]
        public int InfoID;
        /// <summary>
        /// 攻击方
        /// </summary>
        [ProtoMember(2)]
        public int IsLeft;
        /// <summary>
        /// 移动
        /// </summary>
        [ProtoMember(3)]
        public int? MoveState;
        /// <summary>
        /// 武器交换
        /// </summary>
        [ProtoMember(4)]
        public int? ExchangeIndex;
        /// <summary>
        /// 开火
        /// </summary>
        [ProtoMember(5)]
        public ClientFire FireInfo;
        /// <summary>
        /// 瞄准
        /// </summary>
        [ProtoMember(6)]
        public int? AimState;
        /// <summary>
        /// 释放技能
        /// </summary>
        [ProtoMember(7)]
        public Skill SkillState;
        /// <summary>
        /// 子弹命中
        /// </summary>
        [ProtoMember(8)]
        public Hit HitInfo;
        /// <summary>
        /// 瞄准角度
        /// </summary>
        [ProtoMember(9)]
        public int? AimValue;
        /// <summary>
        /// 释放表情
        /// </summary>
        [ProtoMember(10)]
        public int? EmojiIndex;
        /// <summary>
        /// Tag 11 has no summary; of the builders below, only _Test sets it.
        /// </summary>
        [ProtoMember(11)]
        public int? Test;

        /// <summary>
        /// 释放怒气
        /// </summary>
        [ProtoMember(12)]
        public int? Wrath;

        /// <summary>
        /// Used by every builder through object initializers; all nullable and reference payloads
        /// start null and InfoID starts at 0.
        /// </summary>
        public SyncInfo()
        {
        }

        /// <summary>
        /// Sets only InfoID, leaving IsLeft at 0 and every payload null.
        /// </summary>
        public SyncInfo(int id)
        {
            InfoID = id;
        }

        /// <summary>
        /// The index parameter goes into Test, not InfoID, which is fixed at -1.
        /// </summary>
        public static List<SyncInfo> _Test(int isleft,int index)
        {
            List<SyncInfo> list = new List<SyncInfo>();

            SyncInfo added = new SyncInfo()
            {
                IsLeft=isleft,
                Test = index,
                InfoID = -1,
            };

            list.Add(added);

            return list;
        }

        /// <summary>
        /// Carries only MoveState; for example, Move(1, 2, 5) yields one message with IsLeft 1,
        /// MoveState 2 and InfoID 5.
        /// </summary>
        public static List<SyncInfo> Move(int isleft, int move, int index)
        {
            List<SyncInfo> list = new List<SyncInfo>();
            SyncInfo info = new SyncInfo()
            {
                IsLeft = isleft,
                MoveState = move,
                InfoID = index,
            };
            list.Add(info);
            return list;
        }

        /// <summary>
        /// heroindex becomes ExchangeIndex, and index becomes InfoID.
        /// </summary>
        public static List<SyncInfo> Exchange(int isleft, int heroindex, int index)
        {
            List<SyncInfo> list = new List<SyncInfo>();
            SyncInfo info = new SyncInfo()
            {
                IsLeft = isleft,
                ExchangeIndex = heroindex,
                InfoID = index,
            };
            list.Add(info);
            return list;
        }

        public static List<SyncInfo> Aim(int isleft, ClientFire fire, int index)
        {
            List<SyncInfo> list = new List<SyncInfo>();
            SyncInfo added = new SyncInfo()
            {
                IsLeft = isleft,
                InfoID = index,
            };

            // A fire payload and a plain aim state are mutually exclusive here: with a non-null
            // fire, AimState stays null, and with null fire, AimState is set to 1. For example,
            // Aim(0, null, 7) gives AimState 1 and InfoID 7.
            if (fire != null)
            {
                added.FireInfo = fire;
            }
            else
            {
                added.AimState = 1;
            }
            list.Add(added);
            return list;
        }

        /// <summary>
        /// The aim angle is stored inside the new Skill object, so the top-level AimValue field
        /// stays null in this message.
        /// </summary>
        public static List<SyncInfo> Skill(int isleft, int index,int aimvalue)
        {
            List<SyncInfo> list = new List<SyncInfo>();
            var added = new SyncInfo()
            {
                IsLeft = isleft,
                SkillState = new Skill(){AimValue = aimvalue},
                InfoID = index,
            };
            list.Add(added);
            return list;
        }

        /// <summary>
        /// All hit arguments except isleft and index are passed to the Hit constructor in order, so
        /// round is stored only inside HitInfo. When omitted, hitpart is 0 and hitbulletid and
        /// skillhit are null.
        /// </summary>
        public static List<SyncInfo> Hit(int round, int isleft, int Bulletid,HitBody on, int onleft, int index, int hitpart = 0, int? hitbulletid = null, int? skillhit = default(int?))
        {
            List<SyncInfo> list = new List<SyncInfo>();
            SyncInfo info = new SyncInfo()
            {
                IsLeft = isleft,
                HitInfo = new Hit(round, Bulletid, on, onleft, hitpart, hitbulletid, skillhit),
                InfoID = index,
            };
            list.Add(info);
            return list;
        }

        /// <summary>
        /// Sends only the top-level aim angle, with InfoID fixed at -1.
        /// </summary>
        public static List<SyncInfo> AV(int isleft, int av)
        {
            List<SyncInfo> list = new List<SyncInfo>();
            SyncInfo added = new SyncInfo()
            {
                IsLeft = isleft,
                AimValue = av,
                InfoID = -1,
            };
            list.Add(added);
            return list;
        }

        /// <summary>
        /// Unlike most builders, index here is the emoji number placed in EmojiIndex, while InfoID
        /// is fixed at -1.
        /// </summary>
        public static List<SyncInfo> Emoji(int isleft, int index)
        {
            List<SyncInfo> list = new List<SyncInfo>();
            SyncInfo info = new SyncInfo()
            {
                IsLeft = isleft,
                EmojiIndex = index,
                InfoID = -1,
            };
            list.Add(info);
            return list;
        }
        
        /// <summary>
        /// The reverse of Emoji: index becomes InfoID, and Wrath is always the flag value 1.
        /// </summary>
        public static List<SyncInfo> wrath(int isleft, int index)//释放怒气技能
        {
            List<SyncInfo> list = new List<SyncInfo>();
            SyncInfo info = new SyncInfo()
            {
                IsLeft = isleft,
                Wrath = 1,
                InfoID = index,
            };
            list.Add(info);
            return list;
        }
    }

}
