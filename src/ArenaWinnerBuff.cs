/// <summary>
/// A BaseBuff with the given attribute and value, end time 0 and Normal type.
/// </summary>
public class ArenaWinnerBuff : BaseBuff
{
    public ArenaWinnerBuff(int nAttrId, float fValue)
        : base(nAttrId, fValue, 0, EnBuffType.Normal)
    {

    }
}
