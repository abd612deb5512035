/// <summary>
/// A BaseBuff built from an attribute id and value, passing 0.0f and EnBuffType.Normal to the base.
/// </summary>
public class TournamentArenaWinnerBuff : BaseBuff
{
    public TournamentArenaWinnerBuff(int attrId, float value)
        : base(attrId, value, 0.0f, EnBuffType.Normal)
    {
    }
}
