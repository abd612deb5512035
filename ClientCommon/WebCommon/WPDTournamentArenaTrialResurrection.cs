namespace WebCommon
{
	/// <summary>
	/// Has the same three ints as WPDTournamentArenaFinalResurrection, in its own class.
	/// </summary>
	public class WPDTournamentArenaTrialResurrection
	{
		public int resurrectionCount;
		public int revivalStone;
		public int unOwnDia;
	}
}
