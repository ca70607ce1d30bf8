/*
 * Protobuf purchase message: control code, device, goods IDs, a num array, user and hero.
 */
using ProtoBuf;
using PVPServer.share.Logic;
using System.Collections.Generic;

namespace Define
{
	/// <summary>
	/// User is a plain class, not part of the contract.
	/// </summary>
	public class User
	{
		public string OnlyCode;
	}
	[ProtoContract]
	public class Business
	{
		[ProtoMember(2)]
		public string DeviceUniqueIdentifier;

		[ProtoMember(3)]
		public List<string> goodID;

		[ProtoMember(1)]
		public ShopCode ControlCode;

		[ProtoMember(4)]
		public string user;

		[ProtoMember(5)]
		public int[] num;

		[ProtoMember(6)]
		public HeroType hero;
	}

}
