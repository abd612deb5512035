/*
 * Pairs an item type with a use count.
 */
namespace ClientCommon.PacketData
{
	public class PDAccountHeroItemTypeUseCount
	{
		public int itemType;
		public int count;
	}
}
