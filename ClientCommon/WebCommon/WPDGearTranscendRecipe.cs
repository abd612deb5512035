/*
 * Transcend cost for each grade: gold, shine orichalcum and jewel ids with counts, and a
 * successRate.
 */
namespace WebCommon
{
	public class WPDGearTranscendRecipe
	{
		public int grade;
		public int gold;
		public int shineOrichalcumId;
		public int shineOrichalcumCount;
		public int jewelId;
		public int jewelCount;
		public int successRate;
	}
}
