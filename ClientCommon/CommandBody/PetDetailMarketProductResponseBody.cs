/*
 * Holds the pet details for a market product as one PDAccountHeroPetEx.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PetDetailMarketProductResponseBody : Body
	{
		public PDAccountHeroPetEx accountHeroPetEx;
	}
}
