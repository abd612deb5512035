/// <summary>
/// Describes one ultimate attribute of a gear: a type, an attribute id, a double-precision range
/// from MinValue to MaxValue and a gem id. All values are copied once from the constructor.
/// </summary>
public class GearUltimateAttr
{
    public GearUltimateAttr(int nGearId, int nType, int nAttrId, double dblMinValue, double dblMaxValue, int nGemId)
    {
        GearId = nGearId;
        Type = nType;
        AttrId = nAttrId;
        MinValue = dblMinValue;
        MaxValue = dblMaxValue;
        GemId = nGemId;
    }

    public int GearId { get; private set; }
    public int Type { get; private set; }
    public int AttrId { get; private set; }
    public double MinValue { get; private set; }
    public double MaxValue { get; private set; }
    public int GemId { get; private set; }
}
