namespace WebCommon
{
	/// <summary>
	/// Three public ints: rewardId, ownDia and exp.
	/// </summary>
	public class WPDSuppressionQuestRoundReward
	{
		public int rewardId;
		public int ownDia;
		public int exp;
	}
}
