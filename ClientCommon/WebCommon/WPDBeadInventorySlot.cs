/*
 * Plain class with a slot number, a string accountHeroBeadId, exp, level, a bead id and a rank id.
 */
namespace WebCommon
{
	public class WPDBeadInventorySlot
	{
		public int slotNo;
		public string accountHeroBeadId;
		public int exp;
		public int level;
		public int beadId;
		public int beadRankId;
	}
}
