/// <summary>
/// Game model: monster book continent buff, with the members its users read.
/// </summary>
public class MonsterBookContinentBuff
{
    public MonsterBookContinentBuff(int nContinentId, int attrId, float value)
    {
        ContinentId = nContinentId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public string Name { get { return Config.instance.GetAttrName(AttrId); } }
    public int ContinentId { get; set; }
    public float Value { get; set; }
}
