/*
 * Plain pair of player code and server UUID, not a protobuf contract.
 */
using ProtoBuf;

namespace Define
{
	public class MainControl
	{
		public string OnlyCode;

		public string ServerUUID;
	}
}
