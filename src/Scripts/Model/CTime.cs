/*
 * T1970 is the Unix epoch shifted to 08:00, so offsets from it read eight hours ahead of UTC.
 */
using System;

namespace Define
{
	public static class CTime
	{
		public static DateTime T1970 = new DateTime(1970, 1, 1, 8, 0, 0);
	}
}
