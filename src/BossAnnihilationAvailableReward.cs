/*
 * Links a Tradition value and a reward order number to the item id it grants. All three are set
 * once in the constructor and are read-only afterward.
 */
using UnityEngine;

public class BossAnnihilationAvailableReward 
{
    public BossAnnihilationAvailableReward(int nTradition, int nRewardNo, int nItemId)
    {
        this.Tradition = nTradition;
        RewardNo = nRewardNo;
        ItemId = nItemId;
    }

    /// <summary>
    /// 전투전통D
    /// </summary>
    public int Tradition
    {
        get;
        private set;
    }

    /// <summary>
    /// 보상odrno
    /// </summary>
    public int RewardNo
    {
        get;
        private set;
    }

    /// <summary>
    /// item id
    /// </summary>
    public int ItemId
    {
        get;
        private set;
    }
}
