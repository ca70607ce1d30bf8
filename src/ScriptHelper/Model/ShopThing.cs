/*
 * Protobuf shop item: ID, kind, probability, count, price, page and raw byte value.
 */
using ProtoBuf;

namespace Define
{
	[ProtoContract]
	public class ShopThing
	{
		[ProtoMember(1)]
		public string ID;

		[ProtoMember(2)]
		public PropKind Kind;

		[ProtoMember(3)]
		public int Probability;

		[ProtoMember(4)]
		public int Num;

		[ProtoMember(5)]
		public int Price;

		[ProtoMember(6)]
		public Page Page;

		[ProtoMember(7)]
		public byte[] Value;
	}
}
