/*
 * Carries one int, slotNo, naming the slot number the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class IdentifyGearCommandBody : Body
	{
		public int slotNo;
	}
}
