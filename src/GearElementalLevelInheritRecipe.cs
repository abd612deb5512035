/// <summary>
/// Holds the gold amount tied to one elemental level, fixed at construction.
/// </summary>
public class GearElementalLevelInheritRecipe
{
    public GearElementalLevelInheritRecipe(int nElementalLevel, int nGold)
    {
        ElementalLevel = nElementalLevel;
        Gold = nGold;
    }

    public int ElementalLevel { get; private set; }
    public int Gold { get; private set; }
}
