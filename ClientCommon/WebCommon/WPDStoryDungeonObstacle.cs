namespace WebCommon
{
	/// <summary>
	/// Two public ints, storyDungeonId and obstacleId, with no behavior.
	/// </summary>
	public class WPDStoryDungeonObstacle
	{
		public int storyDungeonId;
		public int obstacleId;
	}
}
