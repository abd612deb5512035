/*
 * Response holding an isFinal flag followed by a PDRanking array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class BossSlayerEventInfoResponseBody : Body
	{
		public bool isFinal;
		public PDRanking[] rankings;
	}
}
