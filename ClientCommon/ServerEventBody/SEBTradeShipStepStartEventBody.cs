/*
 * Body subclass that carries only an integer stepId.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTradeShipStepStartEventBody : Body
	{
		public int stepId;
	}
}
