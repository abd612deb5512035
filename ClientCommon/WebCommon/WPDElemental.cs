namespace WebCommon
{
	/// <summary>
	/// Elemental value with its display name and name key.
	/// </summary>
	public class WPDElemental
	{
		public int elemental;
		public string name;
		public string nameKey;
	}
}
