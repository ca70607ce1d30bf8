/*
 * Protobuf wrapper around the player's list of boxes.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class BoxList
	{
		[ProtoMember(1)]
		public List<Box> blist;
	}
}
