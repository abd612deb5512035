namespace WebCommon
{
	/// <summary>
	/// Pairs an int attrId with a float value, like WPDJobBattlefieldWinnerBuff.
	/// </summary>
	public class WPDTournamentArenaWinnerBuff
	{
		public int attrId;
		public float value;
	}
}
