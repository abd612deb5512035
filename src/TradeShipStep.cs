/// <summary>
/// An immutable step record holding an id, a numeric step type, a required monster count and an
/// obstacle id, all set once in the constructor.
/// </summary>
public class TradeShipStep
{
	public TradeShipStep(int nStepId, int nStepType, int nRequiredMonsterCount, int nObstacleId)
	{
		StepId = nStepId;
		StepType = nStepType;
		RequiredMonsterCount = nRequiredMonsterCount;
		ObstacleId = nObstacleId;
	}

	public int StepId { get; private set; }

	public int StepType { get; private set; }

	public int RequiredMonsterCount { get; private set; }

	public int ObstacleId { get; private set; }
}
