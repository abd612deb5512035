/*
 * Holds the field-of-honor settings passed to the constructor: the quest gate, challenge counts,
 * diamond costs, timings, scene name and start and target positions. It also keeps the player's
 * play counters. UpdatePlayCount spends one challenge, using free challenges until
 * FreeChallengeCount is reached and counting any further play in VipPlayCount. The ranking reward
 * list starts empty and is filled by callers.
 */
using System.Collections.Generic;

/// <summary>
/// 명예의 전장: 도전 횟수, 대기 시간, 순위 보상
/// </summary>
public class FieldOfHonor
{
    public FieldOfHonor(int requiredMainQuestId, int freeChallengeCount, int additionalChallengeUnOwnDia, int waitingTimeResetUnOwnDia, int waitingTime, int startDelayTime, int limitTime, int rewardDuration, int rankingRewardInterval, string sceneName, float startXPosition, float startYPosition, float startZPosition, float targetXPosition, float targetYPosition, float targetZPosition, int locationId)
    {
        RequiredMainQuestId = requiredMainQuestId;
        FreeChallengeCount = freeChallengeCount;
        AdditionalChallengeUnOwnDia = additionalChallengeUnOwnDia;
        WaitingTimeResetUnOwnDia = waitingTimeResetUnOwnDia;
        WaitingTime = waitingTime;
        StartDelayTime = startDelayTime;
        LimitTime = limitTime;
        RewardDuration = rewardDuration;
        RankingRewardInterval = rankingRewardInterval;
        SceneName = sceneName;
        StartXPosition = startXPosition;
        StartYPosition = startYPosition;
        StartZPosition = startZPosition;
        TargetXPosition = targetXPosition;
        TargetYPosition = targetYPosition;
        TargetZPosition = targetZPosition;
        LocationId = locationId;
    }

    public int AdditionalChallengeUnOwnDia { get; set; }
    public List<FieldOfHonorRankingReward> FieldOfHonorRankingRewardList { get; set; } = new List<FieldOfHonorRankingReward>();
    public int FreeChallengeCount { get; set; }
    /// <summary>
    /// This and VipPlayCount are not set by the constructor. Both start at zero and change only
    /// through SetFreePlayCount, SetVipPlayCount or UpdatePlayCount.
    /// </summary>
    public int FreePlayCount { get; set; }
    public int FreePlayCountOfLastDate { get; set; }
    public int LimitTime { get; set; }
    public int LocationId { get; set; }
    /// <summary>
    /// The constructor takes an int here and stores it as a float. WaitingTime below is stored the
    /// same way.
    /// </summary>
    public float RankingRewardInterval { get; set; }
    public int RequiredMainQuestId { get; set; }
    public int RewardDuration { get; set; }
    public string SceneName { get; set; }
    public int StartDelayTime { get; set; }
    public float StartXPosition { get; set; }
    public float StartYPosition { get; set; }
    public float StartZPosition { get; set; }
    public float TargetXPosition { get; set; }
    public float TargetYPosition { get; set; }
    public float TargetZPosition { get; set; }
    public int VipPlayCount { get; set; }
    public float WaitingTime { get; set; }
    public int WaitingTimeResetUnOwnDia { get; set; }

    public void SetFreePlayCount(int nCount)
    {
        FreePlayCount = nCount;
    }

    public void SetVipPlayCount(int nCount)
    {
        VipPlayCount = nCount;
    }

    /// <summary>
    /// 도전 한 번: 무료 횟수를 먼저 쓰고, 다 쓰면 VIP 횟수를 쓴다.
    /// </summary>
    public void UpdatePlayCount()
    {
        // With FreeChallengeCount 5, a FreePlayCount of 4 becomes 5. At 5, the free count stays
        // and VipPlayCount goes up by one. If FreePlayCount was set above the limit, every later
        // call raises VipPlayCount.
        if (FreePlayCount < FreeChallengeCount)
            FreePlayCount++;
        else
            VipPlayCount++;
    }
}
