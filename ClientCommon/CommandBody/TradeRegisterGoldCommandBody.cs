/*
 * Carries the long amount of gold to register in the trade.
 */
namespace ClientCommon.CommandBody
{
	public class TradeRegisterGoldCommandBody : Body
	{
		public long gold;
	}
}
