/*
 * Holds one gold dungeon's settings and its play-count state. The constructor fixes entry
 * requirements, wave timing and the start, spawn and target positions, each given as X, Y and Z
 * floats with a radius. Callers add difficulties to GoldDungeonDifficultyList after construction.
 * PlayCount changes only through UpdateGoldDungeonCount or SetGoldDungeonPlayCount, while
 * PlayCountOfLastDate can be set freely from outside.
 */
using System.Collections.Generic;

public class GoldDungeon
{
    /// <summary>
    /// Each argument fills the property with the same name, except nRwardDuration, which fills
    /// RewardDuration. The difficulty list is created among the assignments and always starts
    /// empty.
    /// </summary>
    public GoldDungeon(int nGoldDungeonId, int nRequiredMainQuestId, int nEnterCount, int nWaveCount, int nLimitTime, int nSpawnInterval, float fStartXPosition, float fStartYPosition, float fStartZPosition, int nRwardDuration, int nStartDelayTime, int nLocationId, int nWaveInterval, float fStartRadius, float fSpawnXPosition,float fSpawnYPosition, float fSpawnZPosition, float fSpawnRadius, float fTargetXPosition, float fTargetYPosition, float fTargetZPosition, float fTargetRadius)
    {
        GoldDungeonId = nGoldDungeonId;
        RequiredMainQuestId = nRequiredMainQuestId;
        EnterCount = nEnterCount;
        WaveCount = nWaveCount;
        LimitTime = nLimitTime;
        SpawnInterval = nSpawnInterval;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        RewardDuration = nRwardDuration;
        GoldDungeonDifficultyList = new List<GoldDungeonDifficulty>();
        StartDelayTime = nStartDelayTime;
        LocationId = nLocationId;
        WaveInterval = nWaveInterval;
        StartRadius = fStartRadius;
        SpawnXPosition = fSpawnXPosition;
        SpawnYPosition = fSpawnYPosition;
        SpawnZPosition = fSpawnZPosition;
        SpawnRadius = fSpawnRadius;
        TargetXPosition = fTargetXPosition;
        TargetYPosition = fTargetYPosition;
        TargetZPosition = fTargetZPosition;
        TargetRadius = fTargetRadius;
    }

    public int GoldDungeonId { get; private set; }
    public int RequiredMainQuestId { get; private set; }
    public int EnterCount { get; private set; }
    public int WaveCount { get; private set; }
    public int LimitTime { get; private set; }
    public int SpawnInterval { get; private set; }
    public float StartXPosition { get; private set; }
    public float StartYPosition { get; private set; }
    public float StartZPosition { get; private set; }
    /// <summary>
    /// The constructor does not set it, so it starts at 0 until one of the two methods below
    /// changes it.
    /// </summary>
    public int PlayCount { get; private set; }
    public int RewardDuration { get; private set; }
    public int StartDelayTime { get; private set; }
    public int LocationId { get; private set; }
    public int WaveInterval { get; private set; }
    public float StartRadius { get; private set; }
    public float SpawnXPosition { get; private set; }
    public float SpawnYPosition { get; private set; }
    public float SpawnZPosition { get; private set; }
    public float SpawnRadius { get; private set; }
    public float TargetXPosition { get; private set; }
    public float TargetYPosition { get; private set; }
    public float TargetZPosition { get; private set; }
    public float TargetRadius { get; private set; }
    public int PlayCountOfLastDate { get; set; }

    /// <summary>
    /// The list reference cannot be replaced from outside, but callers can add to and remove from
    /// its contents.
    /// </summary>
    public List<GoldDungeonDifficulty> GoldDungeonDifficultyList { get; private set; }

    public void UpdateGoldDungeonCount()
    {
        // Adds one to the current count, so a PlayCount of 2 becomes 3.
        PlayCount++;
    }

    public void SetGoldDungeonPlayCount(int nCount)
    {
        // Overwrites the count with no range check; later increments continue from nCount.
        PlayCount = nCount;
    }
}
