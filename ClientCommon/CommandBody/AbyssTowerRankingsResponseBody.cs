/*
 * Response holding two arrays: abyss tower rankings, then ranking equipped gear.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AbyssTowerRankingsResponseBody : Body
	{
		public PDAbyssTowerRanking[] abyssTowerRankings;
		public PDRankingEquippedGear[] rankingEquippedGear;
	}
}
