/*
 * A tower's role-state snapshot: the current RoleState, the moment it was entered and the active
 * skill level, with aim value, pending delayed fires and the battle reference kept only locally.
 * Idle and AfterShake switch the state and restart StartTime, and Time reports the seconds spent
 * in the current state. Absorb overwrites this instance with another snapshot's state values.
 */
using Define.Buff;
using System;
using System.Collections.Generic;
using Define;
using Newtonsoft.Json;
using ProtoBuf;

namespace PVPServer.share.Logic
{
    /// <summary>
    /// 塔特征
    /// </summary>
    [ProtoContract]
    public class State
    {
        [ProtoMember(1)]
        public RoleState Current { get; set; }
        [ProtoMember(2)]
        public DateTime StartTime;
        [ProtoMember(3)]
        public int SkillLevel;
        [JsonIgnore, ProtoIgnore]
        private BattleInfo BI;
        /// <summary>
        /// 瞄准度
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public float AimValue = 50;
        /// <summary>
        /// 塔上技能等级 0 为没有启体施放.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public Boolean InSkill
        {
            get
            {
                return SkillLevel > 0;
            }
        }
        private Single? Recvtime;
        [ProtoMember(4)]
        public Single? Reloadtime;

        [JsonIgnore, ProtoIgnore]
        public float Time
        {
            get
            {
                // The milliseconds are truncated to an int first, so Time moves in 1 ms steps.
                return (int)(XTime.Now - StartTime).TotalMilliseconds / 1000f;
            }
        }
        /// <summary>
        /// 使识状态为 Idle
        /// </summary>
        public void Idle()
        {
            // Calling Idle repeatedly keeps the original StartTime. AfterShake, by contrast,
            // always restarts the clock.
            if (Current != RoleState.Idle)
            {
                Current = RoleState.Idle;
                StartTime = XTime.Now;
            }
        }
        /// <summary>
        /// 使识状态为 AfterShake
        /// </summary>
        public void AfterShake()
        {
            Current = RoleState.AfterShake;
            StartTime = XTime.Now;
        }
        [JsonIgnore, ProtoIgnore]
        public List<DelayFire> FireList = new List<DelayFire>();

        public State()
        {

        }
        /// <summary>
        /// The only place BI is set; the parameterless constructor used by deserialization leaves
        /// it null.
        /// </summary>
        public State(BattleInfo battle)
        {
            BI = battle;
        }
        public void Absorb(State New)
        {
            Current = New.Current;
            StartTime = New.StartTime;
            SkillLevel = New.SkillLevel;
            Reloadtime = New.Reloadtime;
            // Recvtime has no ProtoMember, so it only carries over between instances that are
            // already in memory. FireList and AimValue are not copied.
            Recvtime = New.Recvtime;
        }
    }
}
