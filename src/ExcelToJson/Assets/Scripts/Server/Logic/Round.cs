/*
 * Protobuf contracts for a match round and its result. Round carries a time and both sides'
 * BattleInfo. StartTime is not serialized.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Define
{
    [ProtoContract]
    public class Round
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int Time;
        [ProtoMember(3)]
        public BattleInfo Left;
        [ProtoMember(4)]
        public BattleInfo Right;
        [ProtoMember(5)]
        public RoundResult Result;
        public DateTime StartTime;
        public Round()
        { }
        /// <summary>
        /// Only the first list element is read, so an empty list throws. ID and Result are not set.
        /// Left and Right are shared with that element, so SetSerialize(true) also changes the
        /// source round's objects.
        /// </summary>
        public Round(List<Round> list)
        {
            Time = list[0].Time;
            Left = list[0].Left;
            Right = list[0].Right;
            Left.SetSerialize(true);
            Right.SetSerialize(true);
        }
    }
    [ProtoContract]
    public class RoundResult
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public bool isFinal;
        [ProtoMember(3)]
        public int Winner;
        public RoundResult() { }
        /// <summary>
        /// The leftwin argument is stored as Winner.
        /// </summary>
        public RoundResult(int id, int leftwin, bool final)
        {
            ID = id;
            isFinal = final;
            Winner = leftwin;
        }
    }

}
