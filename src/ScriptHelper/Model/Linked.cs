/*
 * Protobuf wrapper holding a list of linked strings.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Linked
	{
		[ProtoMember(1)]
		public List<string> linekd;
	}
}
