/*
 * Plain class with tradition, recommendPower, exp, ownGold and an isAdvanced flag.
 */
namespace WebCommon
{
	public class WPDAnkouTombDifficulty
	{
		public int tradition;
		public int recommendPower;
		public int exp;
		public int ownGold;
		public bool isAdvanced;
	}
}
