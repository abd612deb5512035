/*
 * Returns a single continent id as the only field of the response.
 */
namespace ClientCommon.CommandBody
{
	public class TradeShipExitResponseBody : Body
	{
		public int continentId;
	}
}
