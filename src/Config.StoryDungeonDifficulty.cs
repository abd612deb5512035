/*
 * Describes one difficulty level of a story dungeon. Its rewards and MonsterId are fixed at
 * construction, while BestPlayTime and the clear grade id change later. SweepLimitTime is copied
 * from the clear grade whose id is 1. The available reward list starts empty.
 */
using System.Collections.Generic;

public class StoryDungeonDifficulty
{
    public StoryDungeonDifficulty(int nStoryDungeonId, int nDifficulty, int nRecommandPower, int nOwnGold, int nExp, int nMonsterId)
    {
        StoryDungeonId = nStoryDungeonId;
        Difficulty = nDifficulty;
        RecommandPower = nRecommandPower;
        OwnGold = nOwnGold;
        Exp = nExp;
        MonsterId = nMonsterId;
        BestPlayTime = 0;
        // StoryDungeonClearGradeList must already contain a grade with id 1. Otherwise Find
        // returns null and reading PlayTimeLimit throws.
        SweepLimitTime = Config.instance.StoryDungeonClearGradeList.Find(a => a.StoryDungeonClearGradeId == 1).PlayTimeLimit;

        StoryDungeonAvailableRewardList = new List<StoryDungeonAvailableReward>();
    }

    public int StoryDungeonId { get; private set; }
    public int Difficulty { get; private set; }
    public int RecommandPower { get; private set; }
    public int OwnGold { get; private set; }
    public int Exp { get; private set; }
    /// <summary>
    /// Starts at 0 and can be written through this public setter or through SetBestPlayTime.
    /// </summary>
    public int BestPlayTime { get; set; }

    /// <summary>
    /// Not set by the constructor, so it stays 0 until SetDungeonClearGradeId is called.
    /// </summary>
    public int StoryDungeonClearGradeId { get; private set; }
    public int SweepLimitTime { get; private set; }
    public int MonsterId { get; private set; }

    public List<StoryDungeonAvailableReward> StoryDungeonAvailableRewardList { get; private set; }

    public void SetDungeonClearGradeId(int id)
    {
        StoryDungeonClearGradeId = id;
    }

    public void SetBestPlayTime(int nBestPlayTime)
    {
        BestPlayTime = nBestPlayTime;
    }
}
