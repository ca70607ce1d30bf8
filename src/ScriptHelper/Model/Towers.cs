/*
 * Protobuf wrapper holding a list of tower strings.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Towers
	{
		[ProtoMember(1)]
		public List<string> towers;
	}
}
