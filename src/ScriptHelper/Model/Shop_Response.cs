/*
 * Protobuf reply carrying a list of ShopThing items.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
    [ProtoContract]
    public class Shop_Response
    {
        [ProtoMember(1)]
        public List<ShopThing> shoplist;
    }
}
