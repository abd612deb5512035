/*
 * Holds one array of PDRewardLogCount values in rewardLogCounts.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LevelUpMasterEventInfoResponseBody : Body
	{
		public PDRewardLogCount[] rewardLogCounts;
	}
}
