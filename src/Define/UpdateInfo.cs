/*
 * Server-to-client battlefield update serialized with protobuf-net. Each part is a nullable or
 * reference field, so only the parts the server filled in are written. IsLeft names the side the
 * update concerns. Syncable tells whether any of a chosen set of parts is present, and the
 * AddBones overloads lazily build up BonesList across calls.
 */
using System.Collections.Generic;
using ProtoBuf;
using Newtonsoft.Json;

namespace Define
{
    /// <summary>
    /// Server下发给客户端的战场各种信息
    /// </summary>
    [ProtoContract]
    public class UpdateInfo
    {
        /// <summary>
        /// 主语
        /// </summary>
        [ProtoMember(1)]
        public int IsLeft;

        /// <summary>
        /// 堡垒的伤害信息
        /// </summary>
        [ProtoMember(2)]
        public Tower Tower;
        /// <summary>
        /// 能量值信息
        /// </summary>
        [ProtoMember(3)]
        public Energy Energy;
        /// <summary>
        /// 怒气值信息
        /// </summary>
        [ProtoMember(4)]
        public Wrath Wrath;
        /// <summary>
        /// 武器交换
        /// </summary>
        [ProtoMember(5)]
        public int? ExchangeIndex;
        /// <summary>
        /// 得到的开火信息
        /// </summary>
        [ProtoMember(6)]
        public List<ServerFire> Fire;
        /// <summary>
        /// 瞄准信息
        /// </summary>
        [ProtoMember(7)]
        public Aim AimState;
        /// <summary>
        /// 技能施放信息
        /// </summary>
        [ProtoMember(8)]
        public Skill SkillState;

        /// <summary>
        /// 瞄准角度
        /// </summary>
        [ProtoMember(9)]
        public int? AimValue;
        /// <summary>
        /// 双方英雄血量
        /// </summary>
        [ProtoMember(10)]
        public HPGroup HpGroup;
        /// <summary>
        /// 终结信息
        /// </summary>
        [ProtoMember(11)]
        public RoundResult RoundResult;
        /// <summary>
        /// 英雄尸体信息
        /// </summary>
        [ProtoMember(12)]
        public List<Bones> BonesList;
        /// <summary>
        /// 挡弹片索引
        /// </summary>
        [ProtoMember(13)]
        public int? BackIndex;
        /// <summary>
        /// 子弹命中伤害
        /// </summary>
        [ProtoMember(14)]
        public HitResult HitResult;
        /// <summary>
        /// 表情
        /// </summary>
        [ProtoMember(15)]
        public int? Emoji;
        /// <summary>
        /// buff状态
        /// </summary>
        [ProtoMember(16)]
        public List<PVPServer.share.Logic.NetTowerBuff> TowerBuff;
        /// <summary>
        /// 游戏状态
        /// </summary>
        [ProtoMember(17)]
        public PVPServer.share.Logic.State state;

        /// <summary>
        /// 挡弹片破碎效果显示
        /// </summary>
        [ProtoMember(18)]
        public List<EffShow> Eff;
        /// <summary>
        /// 伤害text显示
        /// </summary>
        [ProtoMember(19)]
        public List<BuffText> Text;
        /// <summary>
        /// 弹幕信息
        /// </summary>
        [ProtoMember(20)]
        public BulletScreen BulletScreen;

        /// <summary>
        /// Leaves every part null, so a fresh instance reports Syncable as false.
        /// </summary>
        public UpdateInfo()
        { }

        /// <summary>
        /// Sets only the subject side; parts are filled in later before checking Syncable.
        /// </summary>
        public UpdateInfo(int isleft)
        {
            IsLeft = isleft;
        }

        /// <summary>
        /// 是否能够被同步
        /// </summary>
        [JsonIgnore]
        [ProtoIgnore]
        public bool Syncable
        {
            // Excluded from both JSON and protobuf output, so it is computed on each read and
            // never sent.
            get
            {
                // True as soon as any one of the fifteen listed parts is non-null. IsLeft, Wrath,
                // AimValue, BackIndex and TowerBuff are not consulted, so an update with only
                // those set reports false.
                return BulletScreen != null || Text!=null || state != null || Eff != null || Emoji != null || HitResult != null || BonesList != null || RoundResult != null || HpGroup != null || SkillState != null || AimState != null || Fire != null || ExchangeIndex != null || Tower != null || Energy != null;
            }
        }

        /// <summary>
        /// A null argument is ignored, and the list is created on the first real add.
        /// </summary>
        public void AddBones(Bones bones)
        {
            if (bones == null) return;
            if (BonesList == null)
            {
                BonesList = new List<Bones>();
            }
            BonesList.Add(bones);
        }

        /// <summary>
        /// A null list is ignored. If BonesList is still null, the caller's list object itself is
        /// adopted, so later adds also modify that list. Otherwise its entries are appended in
        /// order; for example, 2 existing bones plus a list of 3 leaves 5.
        /// </summary>
        public void AddBones(List<Bones> bones)
        {
            if (bones == null) return;
            if (BonesList == null)
            {
                BonesList = bones;
            }
            else
            {
                for (int i = 0; i < bones.Count; i++)
                {
                    BonesList.Add(bones[i]);
                }
            }
        }
    }


}
