/*
 * recommandPower for each gold dungeon and tradition.
 */
namespace WebCommon
{
	public class WPDGoldDungeonDifficulty
	{
		public int goldDungeonId;
		public int tradition;
		public int recommandPower;
	}
}
