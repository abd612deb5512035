/*
 * Holds one experience dungeon's table data as passed to the constructor, plus a play count the
 * game updates. SetExpDungeonCount sets that count outright, and UpdateExpDungeonCount adds one
 * per entry. ExpDungeonDifficultyList starts empty and is filled with ExpDungeonDifficulty entries
 * after construction.
 */
using System.Collections.Generic;

/// <summary>
/// 경험치 던전: 입장 조건, 웨이브, 시간과 오늘 입장 횟수
/// </summary>
public class ExpDungeon
{
    public ExpDungeon(int expDungeonId, int requiredMainQuestId, int enterCount, int waveCount, int limitTime, float startXPosition, float startYPosition, float startZPosition, int rewardDuration, int startDelayTime, int locationId, int rewardPick2UnOwnDia, int rewardPick3UnOwnDia, int rewardPick4UnOwnDia, int rewardPickAllUnOwnDia)
    {
        ExpDungeonId = expDungeonId;
        RequiredMainQuestId = requiredMainQuestId;
        EnterCount = enterCount;
        WaveCount = waveCount;
        LimitTime = limitTime;
        StartXPosition = startXPosition;
        StartYPosition = startYPosition;
        StartZPosition = startZPosition;
        RewardDuration = rewardDuration;
        StartDelayTime = startDelayTime;
        LocationId = locationId;
        RewardPick2UnOwnDia = rewardPick2UnOwnDia;
        RewardPick3UnOwnDia = rewardPick3UnOwnDia;
        RewardPick4UnOwnDia = rewardPick4UnOwnDia;
        RewardPickAllUnOwnDia = rewardPickAllUnOwnDia;
    }

    public int EnterCount { get; set; }
    public List<ExpDungeonDifficulty> ExpDungeonDifficultyList { get; set; } = new List<ExpDungeonDifficulty>();
    public int ExpDungeonId { get; set; }
    /// <summary>
    /// limitTime arrives as an int and is stored as a double, so 600 becomes 600.0. FallenCity
    /// keeps its LimitTime as an int.
    /// </summary>
    public double LimitTime { get; set; }
    public int LocationId { get; set; }
    /// <summary>
    /// Not set by the constructor, so it starts at 0. PlayCountOfLastDate is never written by this
    /// class.
    /// </summary>
    public int PlayCount { get; set; }
    public int PlayCountOfLastDate { get; set; }
    public int RequiredMainQuestId { get; set; }
    public int RewardDuration { get; set; }
    public int RewardPick2UnOwnDia { get; set; }
    public int RewardPick3UnOwnDia { get; set; }
    public int RewardPick4UnOwnDia { get; set; }
    public int RewardPickAllUnOwnDia { get; set; }
    public int StartDelayTime { get; set; }
    public float StartXPosition { get; set; }
    public float StartYPosition { get; set; }
    public float StartZPosition { get; set; }
    public int WaveCount { get; set; }

    /// <summary>
    /// Overwrites PlayCount, so any increments made earlier by UpdateExpDungeonCount are replaced.
    /// </summary>
    public void SetExpDungeonCount(int nCount)
    {
        PlayCount = nCount;
    }

    /// <summary>
    /// 오늘 한 번 더 입장했다.
    /// </summary>
    public void UpdateExpDungeonCount()
    {
        // The increment does not compare against EnterCount. Whether an entry is allowed is
        // decided outside this method.
        PlayCount++;
    }
}
