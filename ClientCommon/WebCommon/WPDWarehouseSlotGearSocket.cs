/*
 * Socketed item on a warehoused gear, by accountHeroGearId and socketNo.
 */
namespace WebCommon
{
	public class WPDWarehouseSlotGearSocket
	{
		public string accountHeroGearId;
		public int socketNo;
		public int itemId;
	}
}
