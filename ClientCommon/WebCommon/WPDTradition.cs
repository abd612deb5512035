namespace WebCommon
{
	/// <summary>
	/// Eighteen public int fields, tradition through beadSocketCount, with no methods.
	/// </summary>
	public class WPDTradition
	{
		public int tradition;
		public int statPoint;
		public int requiredGold;
		public int requiredMagicPowder;
		/// <summary>
		/// Holds three training pairs, Exp, StarEssense and RestoreHp, each an Interval int
		/// followed by its amount int.
		/// </summary>
		public int trainingRewardExpInterval;
		public int trainingRewardExp;
		public int statPointResetUnOwnDia;
		public int marbleStatLimit;
		public int maxFP;
		public int trainingRewardStarEssenseInterval;
		public int trainingRewardStarEssense;
		public int trainingRewardRestoreHpInterval;
		public int trainingRewardRestoreHp;
		public int petEquipSlotCount;
		public int arenaRewardExp;
		public int arenaRewardAchievePoint;
		public int gouthanMineMineralExp;
		public int beadSocketCount;
	}
}
