/*
 * Response of eight numeric fields; gold, magicPowder and beadPowder are 64-bit longs, and the
 * rest are ints.
 */
namespace ClientCommon.CommandBody
{
	public class AccountHeroAdvanceQuestReceiveResponseBody : Body
	{
		public int dia;
		public long gold;
		public long magicPowder;
		public int ownDia;
		public int ownGold;
		public int heart;
		public long beadPowder;
		public int starEssence;
	}
}
