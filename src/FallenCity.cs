/*
 * Holds the fallen city party dungeon's table values as passed to the constructor. Several lists
 * start empty and are filled after construction: parties, available rewards, hidden boss monsters,
 * and monster instances kept as PDMonsterInstance packet objects. PlayCount is the only value
 * these methods change. SetPlayCount replaces it and AddPlayCount adds one.
 */
using ClientCommon.PacketData;
using System.Collections.Generic;

/// <summary>
/// 몰락한 도시: 파티 던전 정보, 파티 목록과 오늘 입장 횟수
/// </summary>
public class FallenCity
{
    public FallenCity(int requiredMainQuestId, int enterCount, int maxMemberCount, int startDelayTime, int limitTime, int rewardDuration, int exp, int ownGold, float failRewardFactor, float startXPosition, float startYPosition, float startZPosition, float startRadius, string sceneName, int locationId, int bossMonsterId, int requiredMountTier, int rewardPick2UnOwnDia, int rewardPick3UnOwnDia, int rewardPick4UnOwnDia, int rewardPickAllUnOwnDia)
    {
        RequiredMainQuestId = requiredMainQuestId;
        EnterCount = enterCount;
        MaxMemberCount = maxMemberCount;
        StartDelayTime = startDelayTime;
        LimitTime = limitTime;
        RewardDuration = rewardDuration;
        Exp = exp;
        OwnGold = ownGold;
        FailRewardFactor = failRewardFactor;
        StartXPosition = startXPosition;
        StartYPosition = startYPosition;
        StartZPosition = startZPosition;
        StartRadius = startRadius;
        SceneName = sceneName;
        LocationId = locationId;
        BossMonsterId = bossMonsterId;
        // The mount tier and main quest requirements are stored here but not checked anywhere in
        // this class.
        RequiredMountTier = requiredMountTier;
        RewardPick2UnOwnDia = rewardPick2UnOwnDia;
        RewardPick3UnOwnDia = rewardPick3UnOwnDia;
        RewardPick4UnOwnDia = rewardPick4UnOwnDia;
        RewardPickAllUnOwnDia = rewardPickAllUnOwnDia;
    }

    public int BossMonsterId { get; set; }
    public List<DungeonParty> DungeonPartyList { get; set; } = new List<DungeonParty>();
    public int EnterCount { get; set; }
    public int Exp { get; set; }
    public float FailRewardFactor { get; set; }
    public List<FallenCityAvailableReward> FallenCityAvailableRewardList { get; set; } = new List<FallenCityAvailableReward>();
    /// <summary>
    /// Each entry pairs a monster with the monster id and count it requires, and starts empty like
    /// the other lists.
    /// </summary>
    public List<FallenCityHiddenBossMonster> FallenCityHiddenBossMonsterList { get; set; } = new List<FallenCityHiddenBossMonster>();
    public int LimitTime { get; set; }
    public int LocationId { get; set; }
    public int MaxMemberCount { get; set; }
    /// <summary>
    /// Holds the packet type PDMonsterInstance directly rather than a game model type.
    /// </summary>
    public List<PDMonsterInstance> MonsterList { get; set; } = new List<PDMonsterInstance>();
    public int OwnGold { get; set; }
    /// <summary>
    /// Starts at 0 and is not compared with EnterCount in this class. PlayCountOfLastDate is not
    /// written here.
    /// </summary>
    public int PlayCount { get; set; }
    public int PlayCountOfLastDate { get; set; }
    public int RequiredMainQuestId { get; set; }
    public int RequiredMountTier { get; set; }
    public int RewardDuration { get; set; }
    public int RewardPick2UnOwnDia { get; set; }
    public int RewardPick3UnOwnDia { get; set; }
    public int RewardPick4UnOwnDia { get; set; }
    public int RewardPickAllUnOwnDia { get; set; }
    public string SceneName { get; set; }
    public int StartDelayTime { get; set; }
    public float StartRadius { get; set; }
    public float StartXPosition { get; set; }
    public float StartYPosition { get; set; }
    public float StartZPosition { get; set; }

    /// <summary>
    /// Replaces the count outright. For example, after two AddPlayCount calls from 0,
    /// SetPlayCount(1) leaves 1, not 3.
    /// </summary>
    public void SetPlayCount(int nCount)
    {
        PlayCount = nCount;
    }

    public void AddPlayCount()
    {
        // Adds one per entry with no upper bound, so PlayCount can go past EnterCount unless
        // callers check it.
        PlayCount++;
    }
}
