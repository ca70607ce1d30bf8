/*
 * Protobuf shop: Shop_Page lists keyed by page name.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Shop
	{
		[ProtoMember(1)]
		public Dictionary<string, Shop_Page> pages;
	}
}
