/// <summary>
/// Game model: fallen city available reward, with the members its users read.
/// </summary>
public class FallenCityAvailableReward
{
    public FallenCityAvailableReward(int rewardNo, int itemId)
    {
        RewardNo = rewardNo;
        ItemId = itemId;
    }

    public int ItemId { get; set; }
    public int RewardNo { get; set; }
}
