namespace WebCommon
{
	/// <summary>
	/// Holds an int obstacleId with three float position fields.
	/// </summary>
	public class WPDTradeShipObstacle
	{
		public int obstacleId;
		public float xPosition;
		public float yPosition;
		public float zPosition;
	}
}
