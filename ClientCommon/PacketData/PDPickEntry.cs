/*
 * Pick entry with a type, a PDPickEntryGear reward and an item id.
 */
namespace ClientCommon.PacketData
{
	public class PDPickEntry
	{
		public int type;
		public PDPickEntryGear rewardGear;
		public int itemId;
	}
}
