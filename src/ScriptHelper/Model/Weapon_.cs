/*
 * Protobuf weapon contract: key, numeric name, owning hero, quality, rank, experience, star, magic
 * properties and features.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Weapon_
	{
		/// <summary>
		/// Declared first but tagged 9; wire order follows tags, not declaration order.
		/// </summary>
		[ProtoMember(9)]
		public List<Featrue_> Featrues = new List<Featrue_>();

		[ProtoMember(1)]
		public string Key;

		[ProtoMember(2)]
		public long Name;

		[ProtoMember(3)]
		public HeroType Hero;

		[ProtoMember(4)]
		public int Quality = 1;

		[ProtoMember(5)]
		public int Rank = 1;

		[ProtoMember(6)]
		public int Exp;

		[ProtoMember(7)]
		public int Star = 1;

		[ProtoMember(8)]
		public List<string> MagicProperty;
	}
}
