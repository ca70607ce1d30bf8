/*
 * Describes a fire as sent by the server: bullet, start time, fire and tower positions, direction,
 * target, skew, skill and level, movement and a speed factor, carried by protobuf member number.
 * Time is computed on each read as the seconds since FireStart and is excluded from both
 * serializers.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System;

namespace Define
{
    [ProtoContract]
    public class ServerFire
    {
        /// <summary>
        /// 子弹ID
        /// </summary>
        [ProtoMember(1)]
        public int BulletID;
        /// <summary>
        /// 开火时刻时间点
        /// </summary>
        [ProtoMember(2)]
        public DateTime FireStart;
        /// <summary>
        /// 开火源头坐标
        /// </summary>
        [ProtoMember(3)]
        public Pos_x100 FirePos;
        [ProtoMember(4)]
        public Pos_x100 TowerPos;
        /// <summary>
        /// 开火方向
        /// </summary>
        [ProtoMember(5)]
        public V2 Dir;
        /// <summary>
        /// 开火目标，通常为怪物ID
        /// </summary>
        [ProtoMember(6)]
        public int AimValue;
        /// <summary>
        /// 偏角
        /// </summary>
        [ProtoMember(7)]
        public float AngleSkew;
        [ProtoMember(8)]
        public bool Skill;
        [ProtoMember(9)]
        public int Level;
        [ProtoMember(10)]
        public bool Moving;
        [ProtoMember(11)]
        public float SpeedParam = 1;

        [JsonIgnore, ProtoIgnore]
        public float Time { get { return (float)(XTime.Now - this.FireStart).TotalSeconds; } }
        
        /// <summary>
        /// Has no ProtoMember, so protobuf does not carry it.
        /// </summary>
        public object bullet;


        public ServerFire()
        {
            
        }

    }
}
