using System.Collections.Generic;

/// <summary>
/// Game model: fame trophy, with the members its users read.
/// </summary>
public class FameTrophy
{
    public FameTrophy(int trophyId, int requiredFameId)
    {
        TrophyId = trophyId;
        RequiredFameId = requiredFameId;
    }

    public int RequiredFameId { get; set; }
    public int TrophyId { get; set; }
    public List<FameTrophySwitch> TrophySwitchList { get; set; } = new List<FameTrophySwitch>();
}
