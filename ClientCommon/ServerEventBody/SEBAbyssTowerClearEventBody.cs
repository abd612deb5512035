/*
 * Abyss tower clear event body: own gold, star essence and the changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBAbyssTowerClearEventBody : Body
	{
		public int ownGold;
		public int starEssense;
		public PDInventorySlot[] changedInventorySlots;
	}
}
