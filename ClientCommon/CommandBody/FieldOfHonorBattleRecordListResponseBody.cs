/*
 * Body payload holding an array of PDFieldOfHonorBattleRecord named records.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FieldOfHonorBattleRecordListResponseBody : Body
	{
		public PDFieldOfHonorBattleRecord[] records;
	}
}
