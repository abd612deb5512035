namespace WebCommon
{
	/// <summary>
	/// Holds pvpModeId plus name and description strings, each with a Key field.
	/// </summary>
	public class WPDPvpMode
	{
		public int pvpModeId;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
	}
}
