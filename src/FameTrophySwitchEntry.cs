/*
 * Holds one entry of a trophy switch: the trophy, switch and entry ids, a progress percentage and
 * a required item count given to the constructor, plus a buff list that callers fill afterwards.
 */
using System.Collections.Generic;

/// <summary>
/// Game model: fame trophy switch entry, with the members its users read.
/// </summary>
public class FameTrophySwitchEntry
{
    public FameTrophySwitchEntry(int trophyId, int switchId, int entryId, int progressPercentage, int requiredItemCount)
    {
        TrophyId = trophyId;
        SwitchId = switchId;
        EntryId = entryId;
        ProgressPercentage = progressPercentage;
        RequiredItemCount = requiredItemCount;
    }

    public int EntryId { get; set; }
    /// <summary>
    /// The constructor does not set this, so every entry starts inactive until a caller sets it.
    /// </summary>
    public bool IsActivate { get; set; }
    public int ProgressPercentage { get; set; }
    public int RequiredItemCount { get; set; }
    public List<FameTrophySwitchEntryBuff> SwitchEntryBuffList { get; set; } = new List<FameTrophySwitchEntryBuff>();
    public int SwitchId { get; set; }
    public int TrophyId { get; set; }
}
