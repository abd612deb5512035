/// <summary>
/// Read-only requirements for one ultimate normal enchant: required gold, two material slots each
/// given as an item id and then a count, and a sub-material item type. Unlike the other recipes
/// here, it has no level, grade or tier field of its own.
/// </summary>
public class GearUltimateNormalEnchantRecipe
{
    public GearUltimateNormalEnchantRecipe(int nRequiredGold, int nMaterial1ItemId, int nMaterial1ItemCount, int nMaterial2ItemId, int nMaterial2ItemCount, int nSubMaterialItemType)
    {
        RequiredGold = nRequiredGold;
        Material1ItemId = nMaterial1ItemId;
        Material1ItemCount = nMaterial1ItemCount;
        Material2ItemId = nMaterial2ItemId;
        Material2ItemCount = nMaterial2ItemCount;
        SubMaterialItemType = nSubMaterialItemType;
    }

    public int RequiredGold { get; private set; }
    public int Material1ItemId { get; private set; }
    public int Material1ItemCount { get; private set; }
    public int Material2ItemId { get; private set; }
    public int Material2ItemCount { get; private set; }
    public int SubMaterialItemType { get; private set; }
}
