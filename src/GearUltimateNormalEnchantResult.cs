/// <summary>
/// Records one attribute produced by an ultimate normal enchant from a material gear: the attribute
/// id, the type and a float value, all fixed at construction.
/// </summary>
public class GearUltimateNormalEnchantResult
{
    public GearUltimateNormalEnchantResult(int nMaterialGearId, int nAttrId, int nType, float fValue)
    {
        MaterialGearId = nMaterialGearId;
        AttrId = nAttrId;
        Type = nType;
        Value = fValue;
    }

    public int MaterialGearId { get; private set; }
    public int AttrId { get; private set; }
    public int Type { get; private set; }
    public float Value { get; private set; }
}
