/// <summary>
/// The reward table of a trial for one Tradition value. It has three reward tracks, Exp,
/// AchievePoint and FamePoint, and each carries a base amount, a PointPer value and a Limit value.
/// Exp is a long and everything else is an int. The class stores values only and computes nothing.
/// </summary>
public class TournamentArenaTrialReward
{
	public TournamentArenaTrialReward(int tradition, long exp, int pointPerExp, int expPointLimit, int achievePoint, int pointPerAchievePoint, int achievePointLimit, int famePoint, int pointPerFamePoint, int famePointLimit)
    {
        Tradition = tradition;
        Exp = exp;
        PointPerExp = pointPerExp;
        ExpPointLimit = expPointLimit;
        AchievePoint = achievePoint;
        PointPerAchievePoint = pointPerAchievePoint;
        AchievePointLimit = achievePointLimit;
        FamePoint = famePoint;
        PointPerFamePoint = pointPerFamePoint;
        FamePointLimit = famePointLimit;
    }

    public int Tradition { get; set; }
    public long Exp { get; set; }
    public int PointPerExp { get; set; }
    public int ExpPointLimit { get; set; }
    public int AchievePoint { get; set; }
    public int PointPerAchievePoint { get; set; }
    public int AchievePointLimit { get; set; }
    public int FamePoint { get; set; }
    public int PointPerFamePoint { get; set; }
    public int FamePointLimit { get; set; }
}
