/*
 * Body payload with an array of PDAccountHeroPetEx pets and changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FirstChargeEventRewardReceiveResponseBody : Body
	{
		public PDAccountHeroPetEx[] pets;
		public PDInventorySlot[] changedInventorySlots;
	}
}
