/*
 * Protobuf list of ShopThing items on one page.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Shop_Page
	{
		[ProtoMember(1)]
		public List<ShopThing> page;
	}
}
