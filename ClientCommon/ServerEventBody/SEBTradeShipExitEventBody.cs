/*
 * Body subclass that carries only an integer continentId.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTradeShipExitEventBody : Body
	{
		public int continentId;
	}
}
