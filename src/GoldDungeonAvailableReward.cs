/// <summary>
/// Records that one reward slot, keyed by gold dungeon id, tradition and reward number, gives a
/// specific item id. All values are fixed at construction.
/// </summary>
public class GoldDungeonAvailableReward
{
    public GoldDungeonAvailableReward(int nGoldDungeonId, int nTradition, int nRewardNo, int nItemId)
    {
        GoldDungeonId = nGoldDungeonId;
        Tradition = nTradition;
        RewardNo = nRewardNo;
        ItemId = nItemId;
    }

    public int GoldDungeonId { get; private set; }
    public int Tradition { get; private set; }
    public int RewardNo { get; private set; }
    public int ItemId { get; private set; }
}
