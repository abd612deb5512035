/// <summary>
/// One reward option of a trial, pairing a reward number with an item id; both are fixed.
/// </summary>
public class TournamentArenaTrialAvailableReward
{
    public TournamentArenaTrialAvailableReward(int rewardNo, int itemId)
    {
        RewardNo = rewardNo;
        ItemId = itemId;
    }
    public int RewardNo { get; private set; }
    public int ItemId { get; private set; }
}
