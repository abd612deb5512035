/// <summary>
/// One reward item for a login step; Type selects which id field applies (0 reads ItemId, 1 reads
/// HeroId, GearId and GearGrade).
/// </summary>
public class AccumulateLoginRewardItem
{
    public AccumulateLoginRewardItem(int nLoginCount, int nRewardNo, int nType, int nHeroId, int nGearId, int nGearGrade, int nItemId, int nItemCount)
    {
        LoginCount = nLoginCount;
        RewardNo = nRewardNo;
        Type = nType;
        HeroId = nHeroId;
        GearId = nGearId;
        GearGrade = nGearGrade;
        ItemId = nItemId;
        ItemCount = nItemCount;
    }
    /// <summary>
    /// 누적 출석 일수(Read Only)
    /// </summary>
    public int LoginCount { get; private set; }

    /// <summary>
    /// 보상상자 번호(Read Only)
    /// </summary>
    public int RewardNo { get; private set; }

    /// <summary>
    /// 아이템 종류(0:소모품, 1:장비)(Read Only)
    /// </summary>
    public int Type { get; private set; }

    /// <summary>
    /// 연동 영웅 아이디(Read Only)
    /// </summary>
    public int HeroId { get; private set; }

    /// <summary>
    /// 연동 장비 아이디(Read Only)
    /// </summary>
    public int GearId { get; private set; }

    /// <summary>
    /// 연동 장비 등급(Read Only)
    /// </summary>
    public int GearGrade { get; private set; }

    /// <summary>
    /// 연동 소모품 아이디(Read Only)
    /// </summary>
    public int ItemId { get; private set; }

    /// <summary>
    /// 갯수(Read Only)
    /// </summary>
    public int ItemCount { get; private set; }
}
