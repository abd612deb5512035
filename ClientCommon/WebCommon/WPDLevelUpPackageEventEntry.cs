namespace WebCommon
{
	/// <summary>
	/// Has the same four ints as WPDLevelUpPackageEvent3Entry, in a separate class.
	/// </summary>
	public class WPDLevelUpPackageEventEntry
	{
		public int entryId;
		public int requiredHeroLevel;
		public int moneyType;
		public int amount;
	}
}
