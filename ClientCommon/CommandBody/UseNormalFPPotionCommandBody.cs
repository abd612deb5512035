/*
 * Takes a count and a slot number, declared in that order.
 */
namespace ClientCommon.CommandBody
{
	public class UseNormalFPPotionCommandBody : Body
	{
		public int count;
		public int slotNo;
	}
}
