/*
 * Protobuf named feature with a list of LinearValue_ entries, non-null on construction.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Featrue_
	{
		[ProtoMember(2)]
		public List<LinearValue_> Linears = new List<LinearValue_>();

		[ProtoMember(1)]
		public string Name;
	}
}
