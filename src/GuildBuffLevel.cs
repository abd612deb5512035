/*
 * Holds one level of a guild buff: its costs, duration and multiplier. Description picks a
 * localized text by BuffId and fills it with Factor shown as a percentage.
 */
using System;

public class GuildBuffLevel
{
    public GuildBuffLevel(int nBuffId, int nLevel, int nRequiredWaterOfLife, int nRequiredUnOwnGold, int nDuration, float fFactor)
    {
        BuffId = nBuffId;
        Level = nLevel;
        RequiredWaterOfLife = nRequiredWaterOfLife;
        RequiredUnOwnGold = nRequiredUnOwnGold;
        Duration = nDuration;
        Factor = fFactor;
    }

    public int BuffId { get; private set; }
    public int Level { get; private set; }
    public int RequiredWaterOfLife { get; private set; }
    public int RequiredUnOwnGold { get; private set; }
    public int Duration { get; private set; }
    public float Factor { get; private set; }

    public string Description
    {
        get
        {
            // Ids 1 to 4 each map to a fixed text key, and the keys are not in numeric order. Any
            // other id yields an empty string.
            switch (BuffId)
            {
                case 1:
                    // Factor is a multiplier turned into a percent bonus. For 1.15f, the float
                    // gives about 14.999998, and Convert.ToInt32 rounds to nearest, giving 15,
                    // whereas truncation would give 14. A Factor below 1 gives a negative number.
                    return string.Format(Config.instance.Dic["A27_TXT_131"], System.Convert.ToInt32((this.Factor - 1) * 100));
                case 2:
                    return string.Format(Config.instance.Dic["A27_TXT_133"], System.Convert.ToInt32((this.Factor - 1) * 100));
                case 3:
                    return string.Format(Config.instance.Dic["A27_TXT_134"], System.Convert.ToInt32((this.Factor - 1) * 100));
                case 4:
                    return string.Format(Config.instance.Dic["A27_TXT_132"], System.Convert.ToInt32((this.Factor - 1) * 100));
                default:
                    return string.Empty;
            }
        }
    }
}
