/*
 * Body payload with an int playCount, an abnormalPlayRewarded flag, and two PDBestRecord arrays,
 * bestRecords and myBestRecords.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ExpDungeonInfoResponseBody : Body
	{
		public int playCount;
		public bool abnormalPlayRewarded;
		public PDBestRecord[] bestRecords;
		public PDBestRecord[] myBestRecords;
	}
}
