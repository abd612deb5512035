/// <summary>
/// Maps an elemental level to an integer value, set once by the constructor.
/// </summary>
public class GearElementalLevel
{
    public GearElementalLevel(int nElementalLevel, int nValue)
    {
        ElementalLevel = nElementalLevel;
        Value = nValue;
    }

    public int ElementalLevel { get; private set; }
    public int Value { get; private set; }
}
