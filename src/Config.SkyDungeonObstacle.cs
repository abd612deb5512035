/// <summary>
/// Read-only link between a DungeonId and an ObstacleId.
/// </summary>
public class SkyDungeonObstacle
{
	public SkyDungeonObstacle(int nDungeonId, int nObstacleId)
	{
		DungeonId = nDungeonId;
		ObstacleId = nObstacleId;
	}

	public int DungeonId { get; private set; }
	public int ObstacleId { get; private set; }
}
