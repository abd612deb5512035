/// <summary>
/// Game model: monster book buff, with the members its users read.
/// </summary>
public class MonsterBookBuff
{
    public MonsterBookBuff(int monsterCharacterId, int attrId, float value)
    {
        MonsterCharacterId = monsterCharacterId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public string Name { get { return Config.instance.GetAttrName(AttrId); } }
    public int MonsterCharacterId { get; set; }
    public float Value { get; set; }
}
