/*
 * Guild dungeon with a scene name, a start area stored as x, y and z plus a radius, a locationId
 * and a spawn monster id.
 */
namespace WebCommon
{
	public class WPDGuildDungeon
	{
		public int dungeonId;
		public string sceneName;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public int locationId;
		public int spawnMonsterId;
	}
}
