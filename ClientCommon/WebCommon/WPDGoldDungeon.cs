/*
 * Dungeon configuration with fields only. It holds an entry requirement and count, the wave count
 * and interval, a spawn interval, and timing values. Start, spawn and target areas are each stored
 * as separate x, y and z floats plus a radius. The start radius is declared after locationId,
 * apart from its coordinates.
 */
namespace WebCommon
{
	public class WPDGoldDungeon
	{
		public int goldDungeonId;
		public int requiredMainQuestId;
		public int enterCount;
		public int waveCount;
		public int limitTime;
		public int spawnInterval;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public int rewardDuration;
		public int startDelayTime;
		public int locationId;
		public int waveInterval;
		public float startRadius;
		public float spawnXPosition;
		public float spawnYPosition;
		public float spawnZPosition;
		public float spawnRadius;
		public float targetXPosition;
		public float targetYPosition;
		public float targetZPosition;
		public float targetRadius;
	}
}
