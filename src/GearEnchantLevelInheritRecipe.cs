/// <summary>
/// Read-only record for one enchant level holding a gold amount, a gold rate and an UnOwnDia
/// amount, each copied from its matching constructor argument.
/// </summary>
public class GearEnchantLevelInheritRecipe
{
    public GearEnchantLevelInheritRecipe(int nEnchantLevel, int nGold, int nGoldRate, int nUnOwnDia)
    {
        EnchantLevel = nEnchantLevel;
        Gold = nGold;
        GoldRate = nGoldRate;
        UnOwnDia = nUnOwnDia;
    }

    public int EnchantLevel { get; private set; }
    public int Gold { get; private set; }
    public int GoldRate { get; private set; }
    public int UnOwnDia { get; private set; }
}
