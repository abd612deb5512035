namespace WebCommon
{
	/// <summary>
	/// Holds a string accountHeroGearId with the ints socketNo and itemId.
	/// </summary>
	public class WPDSocket
	{
		public string accountHeroGearId;
		public int socketNo;
		public int itemId;
	}
}
