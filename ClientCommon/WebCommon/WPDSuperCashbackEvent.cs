namespace WebCommon
{
	/// <summary>
	/// Four string fields: name, description and their Key counterparts.
	/// </summary>
	public class WPDSuperCashbackEvent
	{
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
	}
}
