/// <summary>
/// Game model: mount breath tier level attr, with the members its users read.
/// </summary>
public class MountBreathTierLevelAttr
{
    public MountBreathTierLevelAttr(int breathId, int tier, int level, int attrId, int value)
    {
        BreathId = breathId;
        Tier = tier;
        Level = level;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public string AttrName { get { return Config.instance.GetAttrName(AttrId); } }
    public int BreathId { get; set; }
    public int Level { get; set; }
    public int Tier { get; set; }
    public int Value { get; set; }
}
