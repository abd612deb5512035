/*
 * Body payload holding an isFinal flag and an array of PDRanking entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ConsumeMasterEventInfoResponseBody : Body
	{
		public bool isFinal;
		public PDRanking[] rankings;
	}
}
