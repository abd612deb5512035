/*
 * Command body carrying one int, slotNo.
 */
namespace ClientCommon.CommandBody
{
	public class BeadEquipCommandBody : Body
	{
		public int slotNo;
	}
}
