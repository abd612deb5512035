/*
 * Describes one story dungeon and tracks how many times it has been played. Name comes from
 * Config.instance.Dic, and EnterCount and LimitTime come from Config.instance.GameConfig, so both
 * must be loaded before construction. PlayCount starts at zero and changes through
 * UpdateStoryDungeonCount or SetStoryDungeonPlayCount. The difficulty and obstacle lists start
 * empty.
 */
using System.Collections.Generic;

public class StoryDungeon
{
    public StoryDungeon(int nStoryDungeonId, int nContinentId, string sName, string sNameKey, int nRequiredMainQuestId
        , string sSceneName, float fStartXPosition, float fStartYPosition, float fStartZPosition, int nLocationId, int nRewardPick2UnOwnDia, int nRewardPick3UnOwnDia, int nRewardPick4UnOwnDia, int nRewardPickAllUnOwnDia)
    {
        StoryDungeonId = nStoryDungeonId;
        ContinentId = nContinentId;
        NameKey = sNameKey;
        this.Name = Config.instance.Dic[NameKey];
        RequiredMainQuestId = nRequiredMainQuestId;
		// These two values are copied from the shared game config rather than passed in, so every
		// story dungeon gets the same EnterCount and LimitTime. Later changes to GameConfig are
		// not picked up.
		EnterCount = Config.instance.GameConfig.StoryDungeonEnterCount;
		LimitTime = Config.instance.GameConfig.StoryDungeonLimitTime;
        SceneName = sSceneName;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        LocationId = nLocationId;
        RewardPick2UnOwnDia = nRewardPick2UnOwnDia;
        RewardPick3UnOwnDia = nRewardPick3UnOwnDia;
        RewardPick4UnOwnDia = nRewardPick4UnOwnDia;
        RewardPickAllUnOwnDia = nRewardPickAllUnOwnDia;

        // Created empty; this class never adds to them.
        StoryDungeonDifficultyList = new List<StoryDungeonDifficulty>();
        StoryDungeonObstacleList = new List<StoryDungeonObstacle>();
    }

    public int StoryDungeonId { get; private set; }
    public int ContinentId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public int RequiredMainQuestId { get; private set; }
    public int EnterCount { get; private set; }
	public int LimitTime { get; private set; }
    public string SceneName { get; private set; }
    public float StartXPosition { get; private set; }
    public float StartYPosition { get; private set; }
    public float StartZPosition { get; private set; }

    public int PlayCount { get; private set; }
    public int LocationId { get; private set; }
    public int RewardPick2UnOwnDia { get; private set; }
    public int RewardPick3UnOwnDia { get; private set; }
    public int RewardPick4UnOwnDia { get; private set; }
    public int RewardPickAllUnOwnDia { get; private set; }

    public List<StoryDungeonDifficulty> StoryDungeonDifficultyList { get; private set; }
    public List<StoryDungeonObstacle> StoryDungeonObstacleList { get; private set; }

    /// <summary>
    /// Adds one to PlayCount without comparing it to EnterCount.
    /// </summary>
    public void UpdateStoryDungeonCount()
    {
        PlayCount++;
    }

    /// <summary>
    /// Overwrites PlayCount, for example to restore a count obtained from elsewhere.
    /// </summary>
    public void SetStoryDungeonPlayCount(int nCount)
    {
        PlayCount = nCount;
    }
}
