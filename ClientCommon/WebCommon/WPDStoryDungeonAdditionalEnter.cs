namespace WebCommon
{
	/// <summary>
	/// Three public ints: difficulty, turn and itemId.
	/// </summary>
	public class WPDStoryDungeonAdditionalEnter
	{
		public int difficulty;
		public int turn;
		public int itemId;
	}
}
