/// <summary>
/// Game model: exp dungeon available reward, with the members its users read.
/// </summary>
public class ExpDungeonAvailableReward
{
    public ExpDungeonAvailableReward(int nExpDungeonId, int nTradition, int rewardNo, int itemId)
    {
        ExpDungeonId = nExpDungeonId;
        Tradition = nTradition;
        RewardNo = rewardNo;
        ItemId = itemId;
    }

    public int ExpDungeonId { get; set; }
    public int ItemId { get; set; }
    public int RewardNo { get; set; }
    public int Tradition { get; set; }
}
