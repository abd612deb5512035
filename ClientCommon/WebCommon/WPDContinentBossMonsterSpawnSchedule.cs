/*
 * Schedule row with a continentId, a scheduleId and an integer spawnTime.
 */
namespace WebCommon
{
	public class WPDContinentBossMonsterSpawnSchedule
	{
		public int continentId;
		public int scheduleId;
		public int spawnTime;
	}
}
