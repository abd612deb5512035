namespace WebCommon
{
	/// <summary>
	/// Holds int ids and counts plus string fields, most of them paired with a matching Key field.
	/// </summary>
	public class WPDMainChapter
	{
		public int chapterId;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public int mainQuestCount;
		public string buffName;
		public string buffNameKey;
	}
}
