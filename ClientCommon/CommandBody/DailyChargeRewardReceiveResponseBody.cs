/*
 * Body payload pairing a DateTime date with the changed inventory slots.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DailyChargeRewardReceiveResponseBody : Body
	{
		public DateTime date;
		public PDInventorySlot[] changedInventorySlots;
	}
}
