namespace WebCommon
{
	/// <summary>
	/// Holds four int fields alongside the name and nameKey strings.
	/// </summary>
	public class WPDMarketCategory
	{
		public int categoryId;
		public int depth;
		public int group;
		public string name;
		public string nameKey;
		public int subCategoryGroup;
	}
}
