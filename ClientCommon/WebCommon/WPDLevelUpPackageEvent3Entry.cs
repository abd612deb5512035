namespace WebCommon
{
	/// <summary>
	/// Four public ints: entryId, requiredHeroLevel, moneyType and amount.
	/// </summary>
	public class WPDLevelUpPackageEvent3Entry
	{
		public int entryId;
		public int requiredHeroLevel;
		public int moneyType;
		public int amount;
	}
}
