/*
 * Protobuf item entry: ID, weapon value, kind, hero name and count.
 */
using ProtoBuf;
using Define;

namespace NewBean
{
    [ProtoContract]
    public class Prop
    {
        [ProtoMember(1)]
        public string ID;

        [ProtoMember(2)]
        public Weapon Value;

        [ProtoMember(3)]
        public PropKind Kind;

        [ProtoMember(4)]
        public string Hero;

        [ProtoMember(5)]
        public int Num;
    }
}
