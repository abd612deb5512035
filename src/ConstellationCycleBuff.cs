/// <summary>
/// Game model: constellation cycle buff, with the members its users read.
/// </summary>
public class ConstellationCycleBuff
{
    public ConstellationCycleBuff(int nConstellationId, int nStep, int nCycle, int attrId, float value)
    {
        ConstellationId = nConstellationId;
        Step = nStep;
        Cycle = nCycle;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int ConstellationId { get; set; }
    public int Cycle { get; set; }
    public int Step { get; set; }
    public float Value { get; set; }
}
