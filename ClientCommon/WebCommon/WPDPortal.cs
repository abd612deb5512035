namespace WebCommon
{
	/// <summary>
	/// Holds int ids, name strings, three float start positions and an int linkedPortalId.
	/// </summary>
	public class WPDPortal
	{
		public int continentId;
		public int portalId;
		public string name;
		public string nameKey;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public int linkedPortalId;
	}
}
