/// <summary>
/// One reward option of a team battlefield, pairing a reward number with an item id; both are
/// fixed.
/// </summary>
public class TeamBattlefieldAvailableReward
{
    public TeamBattlefieldAvailableReward(int nRewardNo, int nItemId)
    {
        RewardNo = nRewardNo;
        ItemId = nItemId;
    }
    public int RewardNo { get; private set; }
    public int ItemId { get; private set; }
}
