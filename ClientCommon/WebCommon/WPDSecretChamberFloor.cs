namespace WebCommon
{
	/// <summary>
	/// Holds the ints floor and monsterId, name and scene strings, and four float start values.
	/// </summary>
	public class WPDSecretChamberFloor
	{
		public int floor;
		public string name;
		public string nameKey;
		public string sceneName;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public int monsterId;
	}
}
