namespace WebCommon
{
	/// <summary>
	/// Holds int ids, name strings and three float position fields as plain data.
	/// </summary>
	public class WPDLinkPlace
	{
		public int placeId;
		public string name;
		public string nameKey;
		public int continentId;
		public float xPosition;
		public float yPosition;
		public float zPosition;
		public int locationId;
	}
}
