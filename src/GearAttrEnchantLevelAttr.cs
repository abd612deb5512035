/// <summary>
/// Game model: gear attr enchant level attr, with the members its users read.
/// </summary>
public class GearAttrEnchantLevelAttr
{
    public GearAttrEnchantLevelAttr(int nGearId, int attrEnchantLevel, int attrId, float value)
    {
        GearId = nGearId;
        AttrEnchantLevel = attrEnchantLevel;
        AttrId = attrId;
        Value = value;
    }

    public int AttrEnchantLevel { get; set; }
    public int AttrId { get; set; }
    public int GearId { get; set; }
    public float Value { get; set; }
}
