namespace WebCommon
{
	/// <summary>
	/// Holds two int ids, name strings and three float start positions.
	/// </summary>
	public class WPDRegion
	{
		public int continentId;
		public int regionId;
		public string name;
		public string nameKey;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
	}
}
