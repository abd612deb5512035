/// <summary>
/// The outcome of a final for one player: points, own ranking, rewarded Exp as a long, and fame and
/// achieve point rewards. Every value can be set.
/// </summary>
public class TournamentArenaFinalResult
{
	public TournamentArenaFinalResult(int nPoint, int nMyRanking, long nRewardExp, int nRewardFamePoint, int nRewardAchievePoint)
    {
        Point = nPoint;
        MyRanking = nMyRanking;
        RewardExp = nRewardExp;
        RewardFamePoint = nRewardFamePoint;
        RewardAchievePoint = nRewardAchievePoint;
    }

    public int Point { get; set; }
    public int MyRanking { get; set; }
    public long RewardExp { get; set; }
    public int RewardFamePoint { get; set; }
    public int RewardAchievePoint { get; set; }
}
