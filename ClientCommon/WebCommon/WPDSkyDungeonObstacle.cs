namespace WebCommon
{
	/// <summary>
	/// Two public ints, dungeonId and obstacleId, with no logic.
	/// </summary>
	public class WPDSkyDungeonObstacle
	{
		public int dungeonId;
		public int obstacleId;
	}
}
