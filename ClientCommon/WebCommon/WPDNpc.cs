namespace WebCommon
{
	/// <summary>
	/// Holds int ids, text pairs, three float positions and a float yRotation.
	/// </summary>
	public class WPDNpc
	{
		public int continentId;
		public int npcId;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public float xPosition;
		public float yPosition;
		public float zPosition;
		public float yRotation;
	}
}
