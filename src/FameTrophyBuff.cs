/// <summary>
/// Game model: fame trophy buff, with the members its users read.
/// </summary>
public class FameTrophyBuff
{
    public FameTrophyBuff(int trophyId, int attrId, float value)
    {
        TrophyId = trophyId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int TrophyId { get; set; }
    public float Value { get; set; }
}
