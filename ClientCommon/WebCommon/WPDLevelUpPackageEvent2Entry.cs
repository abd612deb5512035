namespace WebCommon
{
	/// <summary>
	/// Six public ints, entryId through itemCount, with no behavior.
	/// </summary>
	public class WPDLevelUpPackageEvent2Entry
	{
		public int entryId;
		public int requiredHeroLevel;
		public int moneyType;
		public int amount;
		public int itemId;
		public int itemCount;
	}
}
