/// <summary>
/// Settable data holder for an attribute's integer value range per gear id and grade; the empty
/// constructor leaves every property at 0.
/// </summary>
public class GearOptionAttr
{
    public GearOptionAttr()
    {

    }

    public int GearId { get; set; }
    public int Grade { get; set; }
    public int AttrId { get; set; }
    public int MinValue { get; set; }
    public int MaxValue { get; set; }
    public int UltimateNormalEnchantMaxValue { get; set; }
}
