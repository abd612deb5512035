/*
 * Returns the last and current entry ids, the rankings array and a final flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SuperCashbackEventInfoResponseBody : Body
	{
		public int lastEntryId;
		public int entryId;
		public PDRanking[] rankings;
		/// <summary>
		/// isLastRankingFinal is a bool reported alongside lastEntryId.
		/// </summary>
		public bool isLastRankingFinal;
	}
}
