/*
 * Response carrying one int, slotNo.
 */
namespace ClientCommon.CommandBody
{
	public class BeadUnEquipResponseBody : Body
	{
		public int slotNo;
	}
}
