namespace WebCommon
{
	/// <summary>
	/// Holds itemType, name, nameKey and dailyUseMaxCount as plain fields with no logic.
	/// </summary>
	public class WPDItemType
	{
		public int itemType;
		public string name;
		public string nameKey;
		public int dailyUseMaxCount;
	}
}
