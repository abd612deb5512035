/// <summary>
/// An immutable record that ties a gear id and an awakening level to an integer weighting factor,
/// all set in the constructor.
/// </summary>
public class UltimateAwakeLevel
{
	public UltimateAwakeLevel(int nGearId, int nUltimateAwakeningLevel, int nWeightingFactor)
	{
		GearId = nGearId;
		AwakeLevel = nUltimateAwakeningLevel;
		WeightingFactor = nWeightingFactor;
	}

	public int GearId { get; private set; }

	public int AwakeLevel { get; private set; }

	public int WeightingFactor { get; private set; }
}
