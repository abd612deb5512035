using System.Collections.Generic;

/// <summary>
/// Game model: fame trophy switch, with the members its users read.
/// </summary>
public class FameTrophySwitch
{
    public FameTrophySwitch(int trophyId, int switchId)
    {
        TrophyId = trophyId;
        SwitchId = switchId;
    }

    public List<FameTrophySwitchEntry> SwitchEntryList { get; set; } = new List<FameTrophySwitchEntry>();
    public int SwitchId { get; set; }
    public int TrophyId { get; set; }
    public bool IsActive { get; set; }
}
