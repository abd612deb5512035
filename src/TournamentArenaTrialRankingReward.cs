/// <summary>
/// One trial ranking reward: a ranking, an item id, a count and an Owned flag, all settable.
/// </summary>
public class TournamentArenaTrialRankingReward
{
    public TournamentArenaTrialRankingReward(int ranking, int itemId, int count, bool owned)
    {
        Ranking = ranking;
        ItemId = itemId;
        Count = count;
        Owned = owned;
    }

    public int Ranking { get; set; }
    public int ItemId { get; set; }
    public int Count { get; set; }
    public bool Owned { get; set; }
}
