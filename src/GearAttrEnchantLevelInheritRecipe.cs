/// <summary>
/// Game model: gear attr enchant level inherit recipe, with the members its users read.
/// </summary>
public class GearAttrEnchantLevelInheritRecipe
{
    public GearAttrEnchantLevelInheritRecipe(int attrEnchantLevel, int gold, int goldRate, int unOwnDia)
    {
        AttrEnchantLevel = attrEnchantLevel;
        Gold = gold;
        GoldRate = goldRate;
        UnOwnDia = unOwnDia;
    }

    public int AttrEnchantLevel { get; set; }
    public long Gold { get; set; }
    public int GoldRate { get; set; }
    public int UnOwnDia { get; set; }
}
