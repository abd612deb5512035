/// <summary>
/// Pairs a battlefield reward number with an item id; neither can change after construction.
/// </summary>
public class GuildBattlefieldAvailableReward
{
    public GuildBattlefieldAvailableReward(int nRewardNo, int nItemId)
    {
        RewardNo = nRewardNo;
        ItemId = nItemId;
    }
    public int RewardNo { get; private set; }
    public int ItemId { get; private set; }
}
