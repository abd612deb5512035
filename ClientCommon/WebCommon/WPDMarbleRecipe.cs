namespace WebCommon
{
	/// <summary>
	/// Six public ints; successRate is stored as an int, not as a float fraction.
	/// </summary>
	public class WPDMarbleRecipe
	{
		public int requiredGold;
		public int marblePieceId;
		public int marblePieceCount;
		public int questionPieceId;
		public int questionPieceCount;
		public int successRate;
	}
}
