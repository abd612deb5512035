/// <summary>
/// Represents a bead the hero owns. Its level data is looked up from config by bead id, rank and
/// the current level.
/// </summary>
public class HeroBead
{
    public HeroBead(string sAccountHeroBeadId, int nExp, int nLevel, int nBeadId, int nBeadRankId)
    {
        AccountHeroBeadId = sAccountHeroBeadId;
        Exp = nExp;
        Level = nLevel;
        BeadId = nBeadId;
        BeadRankId = nBeadRankId;
    }

    public string AccountHeroBeadId { get; private set; }
    public int Exp { get; private set; }
    public int Level { get; private set; }
    public int BeadId { get; private set; }
    public int BeadRankId { get; private set; }

    /// <summary>
    /// Searches Config.instance.BeadLevelList on every access, matching all three fields. It
    /// returns null when no entry matches and reflects SetLevel right away.
    /// </summary>
    public BeadLevel BeadLevel
    {
        get
        {
            return Config.instance.BeadLevelList.Find(bl => bl.BeadId == BeadId && bl.Level == Level && bl.BeadRankId == BeadRankId);
        }
    }

    /// <summary>
    /// Sets Exp directly and leaves Level unchanged.
    /// </summary>
    public void SetExp(int nValue)
    {
        Exp = nValue;
    }

    public void SetLevel(int nValue)
    {
        Level = nValue;
    }
}
