/// <summary>
/// Read-only record keyed by tier and grade that gives the gold and material item count for a rune
/// enchant.
/// </summary>
public class GearRuneEnchantRecipe
{
    public GearRuneEnchantRecipe(int nTier, int nGrade, int nGold, int nMaterialItemCount)
    {
        Tier = nTier;
        Grade = nGrade;
        Gold = nGold;
        MaterialItemCount = nMaterialItemCount;
    }

    public int Tier { get; private set; }
    public int Grade { get; private set; }
    public int Gold { get; private set; }
    public int MaterialItemCount { get; private set; }
}
