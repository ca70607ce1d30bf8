/*
 * Protobuf PvE progress: energy and its cap, target level, and technologies keyed by integer.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class PVEMessage
	{
		[ProtoMember(1)]
		public int Engery;

		[ProtoMember(2)]
		public Dictionary<int, Technology> Technologys;

		[ProtoMember(3)]
		public int Target_Level;

		[ProtoMember(4)]
		public int Max_Engery;
	}
	[ProtoContract]
	public class Technology
	{
		/// <summary>
		/// A new Technology starts at ID 1, Level 2.
		/// </summary>
		[ProtoMember(1)]
		public int ID = 1;

		[ProtoMember(2)]
		public int Level = 2;
	}
}
