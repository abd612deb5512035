/*
 * Returns the updated account hero as one PDAccountHero.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ReceiveTrainingExpResponseBody : Body
	{
		public PDAccountHero accountHero;
	}
}
