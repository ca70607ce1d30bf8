/*
 * Protobuf weapon request: state, device, player code, count, role and a list of string values.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class WeaponControl
	{
		[ProtoMember(1)]
		public WeaponState state;

		[ProtoMember(2)]
		public string DeviceUniqueIdentifier;

		[ProtoMember(3)]
		public string OnlyCode;

		[ProtoMember(4)]
		public int Num;

		[ProtoMember(5)]
		public string Role;

		[ProtoMember(6)]
		public List<string> values;
	}
}
