/// <summary>
/// Links a dungeon id and a reward number to an item id. All three values are fixed at
/// construction.
/// </summary>
public class GuildDungeonAvailableReward
{
    public GuildDungeonAvailableReward(int nDungeonId, int nRewardNo, int nItemId)
    {
        DungeonId = nDungeonId;
        RewardNo = nRewardNo;
        ItemId = nItemId;
    }

    public int DungeonId { get; private set; }
    public int RewardNo { get; private set; }
    public int ItemId { get; private set; }
}
