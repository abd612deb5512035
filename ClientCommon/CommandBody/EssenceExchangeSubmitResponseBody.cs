/*
 * Body payload with changed inventory slots and the changed essence exchange round entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EssenceExchangeSubmitResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroEssenceExchangeRoundEntry[] changedEntries;
	}
}
