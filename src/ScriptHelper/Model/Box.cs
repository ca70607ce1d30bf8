/*
 * Protobuf box entry: style, start time, level, quality, cost and object count.
 */
using ProtoBuf;

namespace Define
{
    [ProtoContract]
    public class Box
    {
        [ProtoMember(1)]
        public BoxStyle style;

        [ProtoMember(2)]
        public long StartTime;

        [ProtoMember(3)]
        public int BoxLevel;

        [ProtoMember(4)]
        public BoxQuality quality;

        [ProtoMember(5)]
        public int Cost;

        [ProtoMember(6)]
        public int ObjectNum;
    }
}
