/*
 * Holds three spent amounts: usedDia, a long usedGold, and usedOwnGold.
 */
namespace ClientCommon.CommandBody
{
	public class MoneyBuffUseResponseBody : Body
	{
		public int usedDia;
		public long usedGold;
		public int usedOwnGold;
	}
}
