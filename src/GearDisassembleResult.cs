/// <summary>
/// Plain data holder with public setters and an empty constructor, so grade, tier, item, rate and
/// amount range are filled in after creation.
/// </summary>
public class GearDisassembleResult
{
    public GearDisassembleResult() { }

    public int GradeId { get; set; }
    public int Tier { get; set; }
    public int AcquireItemId { get; set; }
    public int AcquireRate { get; set; }
    public int MinAmount { get; set; }
    public int MaxAmount { get; set; }
}
