namespace WebCommon
{
	/// <summary>
	/// Holds five int fields and two text pairs, description and title, each with a Key string.
	/// </summary>
	public class WPDMenuActivation
	{
		public int activationNo;
		public int requiredMainQuestId;
		public int iconId;
		public int menuType;
		public string description;
		public string descriptionKey;
		public int displayType;
		public string title;
		public string titleKey;
	}
}
