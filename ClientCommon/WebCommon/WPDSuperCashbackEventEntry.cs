namespace WebCommon
{
	/// <summary>
	/// Holds an int entryId with eventDate stored as a string.
	/// </summary>
	public class WPDSuperCashbackEventEntry
	{
		public int entryId;
		public string eventDate;
	}
}
