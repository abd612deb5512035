
/// <summary>
/// Wraps an attribute id and value in a BaseBuff of Normal type, passing 0 as the third argument.
/// </summary>
public class GuildBattlefieldWinnerBuff : BaseBuff
{
    public GuildBattlefieldWinnerBuff(int nAttrId, float fValue)
        : base(nAttrId, fValue, 0.0f, EnBuffType.Normal)
    {
    }

    public int AttrId { get; private set; }
    public float Value { get; private set; }
}
