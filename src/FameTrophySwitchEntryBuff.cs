/// <summary>
/// Game model: fame trophy switch entry buff, with the members its users read.
/// </summary>
public class FameTrophySwitchEntryBuff
{
    public FameTrophySwitchEntryBuff(int trophyId, int switchId, int entryId, int attrId, float value)
    {
        TrophyId = trophyId;
        SwitchId = switchId;
        EntryId = entryId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int EntryId { get; set; }
    public int SwitchId { get; set; }
    public int TrophyId { get; set; }
    public float Value { get; set; }
}
