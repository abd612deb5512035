namespace WebCommon
{
	/// <summary>
	/// Pairs an int mainQuestId with a string token.
	/// </summary>
	public class WPDMainQuestAdjustToken
	{
		public int mainQuestId;
		public string token;
	}
}
