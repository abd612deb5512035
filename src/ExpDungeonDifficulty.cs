/*
 * Holds one difficulty step of an experience dungeon: its experience reward, its recommended power
 * and the rewards it can give, which are added after construction. It also keeps the best play
 * time, which only SetBestPlayTime can change because its setter is private.
 */
using System.Collections.Generic;

/// <summary>
/// 경험치 던전의 전승 단계별 난이도와 최고 기록
/// </summary>
public class ExpDungeonDifficulty
{
    public ExpDungeonDifficulty(int nExpDungeonId, int tradition, int exp, int recommandPower)
    {
        ExpDungeonId = nExpDungeonId;
        Tradition = tradition;
        Exp = exp;
        RecommandPower = recommandPower;
    }

    /// <summary>
    /// Starts at 0 until SetBestPlayTime is called.
    /// </summary>
    public int BestPlayTime { get; private set; }
    public int Exp { get; set; }
    public List<ExpDungeonAvailableReward> ExpDungeonAvailableRewardList { get; set; } = new List<ExpDungeonAvailableReward>();
    public int ExpDungeonId { get; set; }
    public int RecommandPower { get; set; }
    public int Tradition { get; set; }

    public void SetBestPlayTime(int nBestPlayTime)
    {
        BestPlayTime = nBestPlayTime;
    }
}
