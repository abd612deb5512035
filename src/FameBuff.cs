/// <summary>
/// 명성 칭호가 주는 버프. 항상 Normal 형식이고 끝나는 시간이 없다.
/// </summary>
public class FameBuff : BaseBuff
{
    public FameBuff(int nFameId, int nAttrId, float fValue)
        : base(nAttrId, fValue, 0, EnBuffType.Normal)
    {
        FameId = nFameId;
    }

    /// <summary>
    /// 명성 ID(Read Only)
    /// </summary>
    public int FameId { get; private set; }
}
