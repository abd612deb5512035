namespace WebCommon
{
	/// <summary>
	/// Holds the ints messageId and applyType with description text and its key.
	/// </summary>
	public class WPDSystemMessage
	{
		public int messageId;
		public string description;
		public string descriptionKey;
		public int applyType;
	}
}
