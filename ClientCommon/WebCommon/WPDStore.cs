namespace WebCommon
{
	/// <summary>
	/// Holds the ints storeId and defaultCategoryId with name and nameKey strings.
	/// </summary>
	public class WPDStore
	{
		public int storeId;
		public string name;
		public string nameKey;
		public int defaultCategoryId;
	}
}
