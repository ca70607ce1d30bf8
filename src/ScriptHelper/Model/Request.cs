/*
 * Plain holder of raw request bytes.
 */
namespace Define
{
	public class Request
	{
		public byte[] bys;
	}
}
