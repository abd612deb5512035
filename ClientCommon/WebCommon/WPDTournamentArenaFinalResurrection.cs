namespace WebCommon
{
	/// <summary>
	/// Three public ints: resurrectionCount, revivalStone and unOwnDia.
	/// </summary>
	public class WPDTournamentArenaFinalResurrection
	{
		public int resurrectionCount;
		public int revivalStone;
		public int unOwnDia;
	}
}
