/// <summary>
/// Pairs a gear type value with a rune id, both set by the constructor.
/// </summary>
public class GearTypeRune
{
    public GearTypeRune(int nGearType, int nRuneId)
    {
        GearType = nGearType;
        RuneId = nRuneId;
    }

    public int GearType { get; private set; }
    public int RuneId { get; private set; }
}
