/*
 * Response holding playCount, an abnormalPlayRewarded flag, then the overall and own PDBestRecord.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AnkouTombInfoResponseBody : Body
	{
		public int playCount;
		public bool abnormalPlayRewarded;
		public PDBestRecord bestRecord;
		public PDBestRecord myBestRecord;
	}
}
