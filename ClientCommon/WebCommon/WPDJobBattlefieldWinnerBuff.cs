namespace WebCommon
{
	/// <summary>
	/// Pairs an int attrId with a float value and holds nothing else.
	/// </summary>
	public class WPDJobBattlefieldWinnerBuff
	{
		public int attrId;
		public float value;
	}
}
