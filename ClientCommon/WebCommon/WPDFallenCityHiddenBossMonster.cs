/*
 * Arrangement row with a monsterId plus a required monster id and count.
 */
namespace WebCommon
{
	public class WPDFallenCityHiddenBossMonster
	{
		public int arrangeId;
		public int monsterId;
		public int requiredMonsterId;
		public int requiredMonsterCount;
	}
}
