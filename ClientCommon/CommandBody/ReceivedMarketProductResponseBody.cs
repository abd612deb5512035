/*
 * Returns dia as int and gold as long after receiving.
 */
namespace ClientCommon.CommandBody
{
	public class ReceivedMarketProductResponseBody : Body
	{
		public int dia;
		public long gold;
	}
}
