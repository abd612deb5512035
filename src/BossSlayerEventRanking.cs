using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One ranking tier: the minimum kill count needed and its rewards; IsRewarded tracks whether it
/// has been claimed.
/// </summary>
public class BossSlayerEventRanking 
{
	public BossSlayerEventRanking (int nRanking, int nMinKillCount)
	{
		Ranking = nRanking;
		MinKillCount = nMinKillCount;

		BossSlayerEventRankingRewardList = new List<BossSlayerEventRankingReward> ();

		IsRewarded = false;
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
    /// 랭킹을 위해 요구되는 최소 처치횟수
    /// </summary>
    public int MinKillCount
    {
        get;
        private set;
    }


	/// <summary>
	/// 해당 랭킹에 대한 보상 수령 여부 
	/// </summary>
	public bool IsRewarded
	{
		get;
		set;
	}
	
	public List<BossSlayerEventRankingReward> BossSlayerEventRankingRewardList
	{
		get;
		private set;
	}
}
