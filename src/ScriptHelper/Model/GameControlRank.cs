/*
 * Plain string record of a match result: winner, loser, state, value, device.
 */
namespace Define
{
	public class GameControlRank
	{
		public string winer;

		public string loser;

		public string state;

		public string value;

		public string DeviceUniqueIdentifier;
	}
}
