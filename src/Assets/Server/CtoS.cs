/*
 * Protobuf contract carrying a room id, an Onlycode value and a list of SyncInfo entries as fields
 * 1 to 3.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
    [ProtoContract]
    public class CtoS
    {
        [ProtoMember(1)]
        public int RoomID;
        [ProtoMember(2)]
        public long Onlycode;
        [ProtoMember(3)]
        public List<SyncInfo> Info;
    }

}
