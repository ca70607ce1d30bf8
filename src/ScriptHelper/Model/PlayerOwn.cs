/*
 * Protobuf map of owned roles, RoleInfo keyed by role name.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class PlayerOwn
	{
		[ProtoMember(1)]
		public Dictionary<string, RoleInfo> playerown;
	}
}
