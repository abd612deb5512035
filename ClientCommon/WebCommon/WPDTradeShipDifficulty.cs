namespace WebCommon
{
	/// <summary>
	/// Holds tradition and an isAdvanced bool, with the ints recommendPower, exp and ownGold.
	/// </summary>
	public class WPDTradeShipDifficulty
	{
		public int tradition;
		public bool isAdvanced;
		public int recommendPower;
		public int exp;
		public int ownGold;
	}
}
