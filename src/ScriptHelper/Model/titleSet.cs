/*
 * Protobuf wrapper holding a list of title strings.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class titleSet
	{
		[ProtoMember(1)]
		public List<string> titleset;
	}
}
