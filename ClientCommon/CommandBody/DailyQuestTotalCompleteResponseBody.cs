/*
 * Body payload with an int dia, changed inventory slots and the account hero data.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DailyQuestTotalCompleteResponseBody : Body
	{
		public int dia;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHero accountHero;
	}
}
