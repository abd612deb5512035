/// <summary>
/// Read-only description of what one enchant level needs: gold, an orichalcum item id and count, a
/// success rate, two material item slots and a protection scroll count, all set once by the
/// constructor.
/// </summary>
public class GearEnchantRecipe
{
    /// <summary>
    /// Each material slot takes an item id before its count. All ten parameters are int, so the
    /// compiler cannot catch a swapped pair.
    /// </summary>
    public GearEnchantRecipe(int nEnchantLevel, int nGold, int nOrichalcumId, int nOrichalcumCount, int nSuccessRate, int nMaterial1ItemId, int nMaterial1ItemCount, int nMaterial2ItemId, int nMaterial2ItemCount, int nProtectionScrollCount)
    {
        EnchantLevel = nEnchantLevel;
        Gold = nGold;
        OrichalcumId = nOrichalcumId;
        OrichalcumCount = nOrichalcumCount;
        SuccessRate = nSuccessRate;
        Material1ItemId = nMaterial1ItemId;
        Material1ItemCount = nMaterial1ItemCount;
        Material2ItemId = nMaterial2ItemId;
        Material2ItemCount = nMaterial2ItemCount;
        ProtectionScrollCount = nProtectionScrollCount;
    }

    public int EnchantLevel { get; private set; }
    public int Gold { get; private set; }
    public int OrichalcumId { get; private set; }
    public int OrichalcumCount { get; private set; }
    public int SuccessRate { get; private set; }
    public int Material1ItemId { get; private set; }
    public int Material1ItemCount { get; private set; }
    public int Material2ItemId { get; private set; }
    public int Material2ItemCount { get; private set; }
    public int ProtectionScrollCount { get; private set; }
}
