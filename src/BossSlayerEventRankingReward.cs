using UnityEngine;

/// <summary>
/// One reward item and its count for a given ranking.
/// </summary>
public class BossSlayerEventRankingReward 
{
	public BossSlayerEventRankingReward(int nRanking, int nRewardNo, int nItemId, int nCount)
	{
		Ranking = nRanking;
		RewardNo = nRewardNo;
		ItemId = nItemId;
		Count = nCount;
	}

    /// <summary>
    /// 랭킹
    /// </summary>
    public int Ranking
    {
        get;
        private set;
    }

    /// <summary>
    /// 보상 번호
    /// </summary>
    public int RewardNo
    {
        get;
		private set;
    }

	
    /// <summary>
    /// 보상 아이템
    /// </summary>
    public int ItemId
    {
        get;
		private set;
    }

    /// <summary>
    /// 아이템 수량
    /// </summary>
    public int Count
    {
        get;
		private set;
    }
}
