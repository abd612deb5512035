/*
 * Body payload carrying a single int field named ownGold.
 */
namespace ClientCommon.CommandBody
{
	public class DailyQuestRoundStarGradeUpgradeResponseBody : Body
	{
		public int ownGold;
	}
}
