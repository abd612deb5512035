namespace WebCommon
{
	/// <summary>
	/// Holds locationId, two name strings and the bool moneyBuffEnabled.
	/// </summary>
	public class WPDLocation
	{
		public int locationId;
		public string name;
		public string nameKey;
		public bool moneyBuffEnabled;
	}
}
