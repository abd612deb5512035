/// <summary>
/// Pairs an elemental level with a dia amount; both are set once by the constructor.
/// </summary>
public class GearElementalChangeRecipe
{
    public GearElementalChangeRecipe(int nElementalLevel, int nDia)
    {
        ElementalLevel = nElementalLevel;
        Dia = nDia;
    }

    public int ElementalLevel { get; private set; }
    public int Dia { get; private set; }
}
