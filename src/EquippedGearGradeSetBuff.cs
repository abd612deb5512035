/// <summary>
/// Game model: equipped gear grade set buff, with the members its users read.
/// </summary>
public class EquippedGearGradeSetBuff
{
    public EquippedGearGradeSetBuff(int nSetId, int attrId, float value)
    {
        SetId = nSetId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public string Name { get { return Config.instance.GetAttrName(AttrId); } }
    public int SetId { get; set; }
    public float Value { get; set; }
}
