/// <summary>
/// Game model: constellation step entry buff, with the members its users read.
/// </summary>
public class ConstellationStepEntryBuff
{
    public ConstellationStepEntryBuff(int nConstellationId, int nStep, int nEntryId, int attrId, float value)
    {
        ConstellationId = nConstellationId;
        Step = nStep;
        EntryId = nEntryId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int ConstellationId { get; set; }
    public int EntryId { get; set; }
    public int Step { get; set; }
    public float Value { get; set; }
}
