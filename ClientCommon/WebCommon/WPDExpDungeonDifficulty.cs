/*
 * Per-tradition exp and recommandPower values for an expDungeonId.
 */
namespace WebCommon
{
	public class WPDExpDungeonDifficulty
	{
		public int expDungeonId;
		public int tradition;
		public int exp;
		public int recommandPower;
	}
}
