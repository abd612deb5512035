namespace WebCommon
{
	/// <summary>
	/// Four public ints: stepId, stepType, requiredMonsterCount and obstacleId.
	/// </summary>
	public class WPDTradeShipStep
	{
		public int stepId;
		public int stepType;
		public int requiredMonsterCount;
		public int obstacleId;
	}
}
