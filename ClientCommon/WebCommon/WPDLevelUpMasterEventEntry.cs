namespace WebCommon
{
	/// <summary>
	/// Three public ints: entryId, requiredHeroLevel and limitCount.
	/// </summary>
	public class WPDLevelUpMasterEventEntry
	{
		public int entryId;
		public int requiredHeroLevel;
		public int limitCount;
	}
}
