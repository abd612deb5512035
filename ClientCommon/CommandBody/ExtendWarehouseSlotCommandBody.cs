/*
 * Body payload carrying a single int field named extendWarehouseSlotNo.
 */
namespace ClientCommon.CommandBody
{
	public class ExtendWarehouseSlotCommandBody : Body
	{
		public int extendWarehouseSlotNo;
	}
}
