/*
 * Holds the gold dungeon id, the tradition and a recommended power value for one difficulty, plus
 * a list of GoldDungeonAvailableReward entries that starts empty and is filled by callers.
 */
using System.Collections.Generic;

public class GoldDungeonDifficulty
{
    public GoldDungeonDifficulty(int nGoldDungeonId, int nTradition, int nRecommandPower)
    {
        GoldDungeonId = nGoldDungeonId;
        Tradition = nTradition;
        RecommandPower = nRecommandPower;
        GoldDungeonAvailableRewardList = new List<GoldDungeonAvailableReward>();
    }

    public int GoldDungeonId { get; private set; }
    public int Tradition { get; private set; }
    public int RecommandPower { get; private set; }

    public List<GoldDungeonAvailableReward> GoldDungeonAvailableRewardList { get; private set; }
}
