/*
 * Pairs PDLevelRanking entries with PDRankingEquippedGear entries, like the gold rankings body.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LevelRankingsResponseBody : Body
	{
		public PDLevelRanking[] levelRankings;
		public PDRankingEquippedGear[] rankingEquippedGear;
	}
}
