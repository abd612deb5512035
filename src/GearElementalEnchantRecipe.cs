/// <summary>
/// Read-only record for one elemental level giving its gold, card count and success rate, each
/// copied from the matching constructor argument.
/// </summary>
public class GearElementalEnchantRecipe
{
    public GearElementalEnchantRecipe(int nElementalLevel, int nGold, int nCardCount, int nSuccessRate)
    {
        ElementalLevel = nElementalLevel;
        Gold = nGold;
        CardCount = nCardCount;
        SuccessRate = nSuccessRate;
    }

    public int ElementalLevel { get; private set; }
    public int Gold { get; private set; }
    public int CardCount { get; private set; }
    public int SuccessRate { get; private set; }
}
