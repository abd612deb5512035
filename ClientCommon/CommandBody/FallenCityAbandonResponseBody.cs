/*
 * Body payload pairing the myAccountHero entry with an int continentId.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FallenCityAbandonResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public int continentId;
	}
}
