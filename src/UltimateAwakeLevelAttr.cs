/// <summary>
/// An immutable record that, for a gear id, a numeric type, an attribute id and an awakening level,
/// gives the attribute's maximum value. Every field is assigned once in the constructor.
/// </summary>
public class UltimateAwakeLevelAttr
{
	public UltimateAwakeLevelAttr(int nGearId, int nType, int nAttrId, int nUltimateAwakeningLevel, int nAttrMaxValue)
	{
		GearId = nGearId;
		Type = nType;
		AttrId = nAttrId;
		AwakeLevel = nUltimateAwakeningLevel;
		AttrMaxValue = nAttrMaxValue;
	}

	public int GearId { get; private set; }

	public int Type { get; private set; }

	public int AttrId { get; private set; }

	public int AwakeLevel { get; private set; }

	public int AttrMaxValue { get; private set; }
}
