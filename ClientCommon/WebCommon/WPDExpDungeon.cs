/*
 * Dungeon configuration with fields only. It holds an entry requirement and count, a waveCount,
 * timing values, and a start point stored as separate x, y and z floats. It ends with a locationId
 * and four rewardPick unOwnDia costs.
 */
namespace WebCommon
{
	public class WPDExpDungeon
	{
		public int expDungeonId;
		public int requiredMainQuestId;
		public int enterCount;
		public int waveCount;
		public int limitTime;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public int rewardDuration;
		public int startDelayTime;
		public int locationId;
		public int rewardPick2UnOwnDia;
		public int rewardPick3UnOwnDia;
		public int rewardPick4UnOwnDia;
		public int rewardPickAllUnOwnDia;
	}
}
