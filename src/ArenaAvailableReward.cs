/// <summary>
/// A reward box item the arena can give.
/// </summary>
public class ArenaAvailableReward
{
    /// <summary>
    /// 사막 투기장 보상 아이템
    /// </summary>
    /// <param name="nRewardNo">상자 번호</param>
    /// <param name="nItemId">아이템 ID</param>
    public ArenaAvailableReward(int nRewardNo, int nItemId)
    {
        RewardNo = nRewardNo;
        ItemId = nItemId;
    }

    /// <summary>
    /// 상자 번호(Read Only)
    /// </summary>
    public int RewardNo { get; private set; }

    /// <summary>
    /// 아이템 ID(Read Only)
    /// </summary>
    public int ItemId { get; private set; }
}
