/// <summary>
/// An achievement-granted buff; it is always Normal type with no end time.
/// </summary>
public class AchieveBuff : BaseBuff
{
    /// <summary>
    /// 업적 버프
    /// </summary>
    /// <param name="nHoldId">소유 타입(영웅ID: 1001~, 영지: 0, 계정: -1)(Read Only)</param>
    /// <param name="nAchieveId">업적 ID(Read Only)</param>
    /// <param name="nAttrId">속성 ID(Read Only)</param>
    /// <param name="fValue">속성 값(Read Only)</param>
    public AchieveBuff(int nHoldId, int nAchieveId, int nAttrId, float fValue)
        : base(nAttrId, fValue, 0, EnBuffType.Normal)
    {
        // This stores the owner code in HeroId: 1001 and up is a hero, 0 is the territory, and -1
        // is the account.
        HeroId = nHoldId;
        AchieveId = nAchieveId;
    }

    /// <summary>
    /// 소유 타입(영웅ID: 1001~, 영지: 0, 계정: -1)(Read Only)
    /// </summary>
    public int HeroId { get; private set; }

    /// <summary>
    /// 업적 ID(Read Only)
    /// </summary>
    public int AchieveId { get; private set; }
}
