namespace WebCommon
{
	/// <summary>
	/// Holds the ints floor and portalId with three float position fields.
	/// </summary>
	public class WPDSecretChamberFloorPortal
	{
		public int floor;
		public int portalId;
		public float xPosition;
		public float yPosition;
		public float zPosition;
	}
}
