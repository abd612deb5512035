/// <summary>
/// Read-only record tying one attribute enchant level to its gold cost and material item count, set
/// once by the constructor.
/// </summary>
public class GearAttrEnchantRecipe
{
    public GearAttrEnchantRecipe(int nAttrEnchantLevel, int nGold, int nMaterialItemCount)
    {
        AttrEnchantLevel = nAttrEnchantLevel;
        Gold = nGold;
        MaterialItemCount = nMaterialItemCount;
    }

    public int AttrEnchantLevel { get; private set; }
    public int Gold { get; private set; }
    public int MaterialItemCount { get; private set; }
}
