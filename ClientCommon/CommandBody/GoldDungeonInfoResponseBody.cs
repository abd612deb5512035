/*
 * Body payload with an int playCount and two PDBestRecord arrays, bestRecords and myBestRecords.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GoldDungeonInfoResponseBody : Body
	{
		public int playCount;
		public PDBestRecord[] bestRecords;
		public PDBestRecord[] myBestRecords;
	}
}
