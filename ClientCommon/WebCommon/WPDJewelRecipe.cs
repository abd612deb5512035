namespace WebCommon
{
	/// <summary>
	/// Four public ints: itemId, requiredGold, jewelPieceId and count.
	/// </summary>
	public class WPDJewelRecipe
	{
		public int itemId;
		public int requiredGold;
		public int jewelPieceId;
		public int count;
	}
}
