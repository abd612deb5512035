/*
 * Returns the whole updated PDAccountHero rather than a single value.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UseExpTicketResponseBody : Body
	{
		public PDAccountHero accountHero;
	}
}
