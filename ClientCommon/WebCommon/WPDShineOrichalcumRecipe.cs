namespace WebCommon
{
	/// <summary>
	/// Six public ints: itemId, requiredGold and two id and count pairs.
	/// </summary>
	public class WPDShineOrichalcumRecipe
	{
		public int itemId;
		public int requiredGold;
		public int orichalcumId;
		public int orichalcumCount;
		public int moonstoneId;
		public int moonstoneCount;
	}
}
