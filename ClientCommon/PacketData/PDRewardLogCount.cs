/*
 * Pairs a reward entry id with its reward log count.
 */
namespace ClientCommon.PacketData
{
	public class PDRewardLogCount
	{
		public int entryId;
		public int rewardLogCount;
	}
}
