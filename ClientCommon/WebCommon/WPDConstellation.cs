namespace WebCommon
{
	/// <summary>
	/// Constellation row with an id, a name and its key, and a requiredHeroLevel.
	/// </summary>
	public class WPDConstellation
	{
		public int constellationId;
		public string name;
		public string nameKey;
		public int requiredHeroLevel;
	}
}
