/*
 * Body payload carrying a single int field named extendInventorySlotNo.
 */
namespace ClientCommon.CommandBody
{
	public class ExtendInventorySlotCommandBody : Body
	{
		public int extendInventorySlotNo;
	}
}
