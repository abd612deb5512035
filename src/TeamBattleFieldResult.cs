/// <summary>
/// The end-of-battle summary for a team battlefield.
/// </summary>
public class TeamBattleFieldResult
{
    public TeamBattleFieldResult(int nTeamTotalPoint, int nPoint, int nMyRanking, long nRewardExp, int nRewardAchievePoint, long nMagicPowder, string sWonTeamName)
    {
        TeamTotalPoint = nTeamTotalPoint;
        Point = nPoint;
        MyRanking = nMyRanking;
        // Experience and magic powder are long values, while the point values are int.
        RewardExp = nRewardExp;
        RewardAchievePoint = nRewardAchievePoint;
        MagicPowder = nMagicPowder;
        WonTeamName = sWonTeamName;
    }

    /// <summary>
    /// 팀 전체 대항 점수(Read Only)
    /// </summary>
	public int TeamTotalPoint { get; set; }

    /// <summary>
    /// 획득 대항 점수(Read Only)
    /// </summary>
    public int Point { get; set; }

    /// <summary>
    /// 내 길드 전체 순위(Read Only)   
    /// </summary>
    public int MyRanking { get; set; }

    /// <summary>
    /// 보상 맥스 경험치(Read Only)
    /// </summary>
    public long RewardExp { get; set; }

    /// <summary>
    /// 보상 업적 포인트(Read Only)
    /// </summary>
    public int RewardAchievePoint { get; set; }

    /// <summary>
    /// 마력의 가루(Read Only)
    /// </summary>
    public long MagicPowder { get; set; }

    /// <summary>
    /// 승리 길드명(Read Only)
    /// </summary>
    public string WonTeamName { get; set; }
}
