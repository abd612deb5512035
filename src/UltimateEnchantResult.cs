/// <summary>
/// An immutable record giving the integer increase rate for one attribute of a gear at an awakening
/// level, set once in the constructor.
/// </summary>
public class UltimateEnchantResult
{
	public UltimateEnchantResult(int nUltimateAwakeningLevel, int nGearId, int nAttrId, int nIncreaseRate)
	{
		UltimateAwakeningLevel = nUltimateAwakeningLevel;
		GearId = nGearId;
		AttrId = nAttrId;
		IncreaseRate = nIncreaseRate;
	}

	public int UltimateAwakeningLevel { get; private set; }

	public int GearId { get; private set; }

	public int AttrId { get; private set; }

	public int IncreaseRate { get; private set; }
}
