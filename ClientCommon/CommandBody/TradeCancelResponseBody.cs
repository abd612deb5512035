/*
 * Returns one long gold value after the trade is cancelled.
 */
namespace ClientCommon.CommandBody
{
	public class TradeCancelResponseBody : Body
	{
		public long gold;
	}
}
