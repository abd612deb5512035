/*
 * Body subclass that carries only an integer acquiredPoint.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTradeShipPointAcquisitionEventBody : Body
	{
		public int acquiredPoint;
	}
}
