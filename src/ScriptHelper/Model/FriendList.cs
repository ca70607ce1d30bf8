/*
 * Wraps a list of Friend entries; the list is null until assigned.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	public class FriendList
	{
		public List<Friend> friendList;
	}
}
