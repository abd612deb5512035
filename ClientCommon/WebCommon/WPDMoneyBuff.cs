namespace WebCommon
{
	/// <summary>
	/// Holds buffId, the name strings, duration, moneyType and price, with no logic.
	/// </summary>
	public class WPDMoneyBuff
	{
		public int buffId;
		public string name;
		public string nameKey;
		public int duration;
		public int moneyType;
		public int price;
	}
}
