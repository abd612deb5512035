/*
 * Response holding memberCount, the isOpened and isFinished flags, then the overall and own
 * PDBestRecord.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class BossAnnihilationInfoResponseBody : Body
	{
		public int memberCount;
		public bool isOpened;
		public bool isFinished;
		public PDBestRecord bestRecord;
		public PDBestRecord myBestRecord;
	}
}
