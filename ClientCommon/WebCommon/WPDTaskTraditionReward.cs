namespace WebCommon
{
	/// <summary>
	/// Twelve public int fields, entryId through starEssence, each zero until assigned, with no
	/// methods.
	/// </summary>
	public class WPDTaskTraditionReward
	{
		public int entryId;
		public int tradition;
		public int exp;
		public int ownGold;
		public int famePoint;
		public int achievePoint;
		public int totalGoldPerCount;
		public int unOwnDiaPerCount;
		public int ownDia;
		public int beadPowder;
		public int magicPowder;
		public int starEssence;
	}
}
