/// <summary>
/// Holds one abnormal state's settings as read-only values, all set once through the constructor
/// and kept behind private setters. AccountHeroSkill reads Duration to refill its remaining state
/// time in ResetHeroSkill, and its descriptions scale Factor by FactorPerLevel for each skill level
/// above 1.
/// </summary>
public class AbnormalState
{
    public AbnormalState(int nAbnormalStateId, int nType, bool bCasterOverlap, bool bOtherOverlap, int nBuffType, float fFactor, float fFactorPerLevel, float fDuration, int nHitCount, string sEffect, int nEffectHeight, string sSound, bool bResetEnabled, int nValue1)
    {
        AbnormalStateId = nAbnormalStateId;
        Type = nType;
        IsCasterOverlap = bCasterOverlap;
        IsOtherOverlap = bOtherOverlap;
        BuffType = nBuffType;
        Factor = fFactor;
        FactorPerLevel = fFactorPerLevel;
        Duration = fDuration;
        HitCount = nHitCount;
        Effect = sEffect;
        EffectHeight = nEffectHeight;
        Sound = sSound;
        ResetEnabled = bResetEnabled;
        Value1 = nValue1;
    }

    public int AbnormalStateId
    {
        get;
        private set;
    }

    public int Type
    {
        get;
        private set;
    }

    public bool IsCasterOverlap
    {
        get;
        private set;
    }

    public bool IsOtherOverlap
    {
        get;
        private set;
    }

    public int BuffType
    {
        get;
        private set;
    }

    public float Factor
    {
        get;
        private set;
    }

    /// <summary>
    /// AccountHeroSkill's descriptions add this to Factor once per skill level above 1. With Factor
    /// 0.5, FactorPerLevel 0.1 and level 4, the shown value is (0.5 + 3 × 0.1) × 100 = 80.
    /// </summary>
    public float FactorPerLevel
    {
        get;
        private set;
    }

    public float Duration
    {
        get;
        private set;
    }

    public int HitCount
    {
        get;
        private set;
    }

    public string Effect
    {
        get;
        private set;
    }

    public int EffectHeight
    {
        get;
        private set;
    }

    public string Sound
    {
        get;
        private set;
    }

    public bool ResetEnabled
    {
        get;
        private set;
    }

    public int Value1
    {
        get;
        private set;
    }
}
