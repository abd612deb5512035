/*
 * Returns play count, a reward flag, the last difficulty and two best-record arrays.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class StoryDungeonInfoResponseBody : Body
	{
		public int playCount;
		public bool abnormalPlayRewarded;
		public int lastDifficulty;
		/// <summary>
		/// Two arrays of the same type: the player's own best records and the general ones.
		/// </summary>
		public PDBestRecord[] myBestRecords;
		public PDBestRecord[] bestRecords;
	}
}
