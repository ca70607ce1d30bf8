/*
 * A protobuf record describing one tower buff: whether it is being created, its ID, name, side,
 * slot position, level, lifetime and start time. The eight-argument constructor fills every field,
 * and the two-argument one sets only the create flag and ID.
 */
using System;
using Newtonsoft.Json;
using ProtoBuf;
using Define.Buff;
namespace PVPServer.share.Logic
{
    [ProtoContract]
    public class NetTowerBuff
    {
        [ProtoMember(1)]
        public bool IsCreate;
        [ProtoMember(2)]
        public int ID;
        [ProtoMember(3)]
        public string Name;
        [ProtoMember(4)]
        public bool isLeft;
        [ProtoMember(5)]
        public int Pos;
        [ProtoMember(6)]
        public int Level;
        [ProtoMember(7)]
        public float LifeTime;
        [ProtoMember(8)]
        public DateTime Start;
        /// <summary>
        /// Parameterless constructor used by protobuf when deserializing.
        /// </summary>
        public NetTowerBuff()
        {

        }
        public NetTowerBuff(bool create, int id, string name, bool left, int pos, int level,float Lifetime,DateTime start)
        {
            this.IsCreate = create;
            this.ID = id;
            this.Name = name;
            isLeft = left;
            Pos = pos;
            Level = level;
            LifeTime = Lifetime;
            Start = start;
        }
        /// <summary>
        /// Only IsCreate and ID are set here; Name stays null, the numbers stay zero and Start
        /// stays DateTime.MinValue.
        /// </summary>
        public NetTowerBuff(bool create, int id)
        {
            this.IsCreate = create;
            this.ID = id;
        }
    }
}
