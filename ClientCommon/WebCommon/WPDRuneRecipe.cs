namespace WebCommon
{
	/// <summary>
	/// Four public ints: itemId, requiredGold, runePieceId and count.
	/// </summary>
	public class WPDRuneRecipe
	{
		public int itemId;
		public int requiredGold;
		public int runePieceId;
		public int count;
	}
}
