/*
 * Disassembly output item: item id, owned flag and count.
 */
namespace ClientCommon.PacketData
{
	public class PDGearDisassembleResultItem
	{
		public int itemId;
		public bool owned;
		public int count;
	}
}
