/// <summary>
/// Game model: pick available product, with the members its users read.
/// </summary>
public class PickAvailableProduct
{
    /// <summary>
    /// Copies each argument into the property of the same name. HeroGear is not among them, so it
    /// stays null until a caller assigns it.
    /// </summary>
    public PickAvailableProduct(int storeId, int categoryId, int itemId, int sortNo, int productNo, int type, int gearId, int gearGrade)
    {
        StoreId = storeId;
        CategoryId = categoryId;
        ItemId = itemId;
        SortNo = sortNo;
        ProductNo = productNo;
        Type = type;
        GearId = gearId;
        GearGrade = gearGrade;
    }

    public int CategoryId { get; set; }
    public int GearGrade { get; set; }
    public int GearId { get; set; }
    /// <summary>
    /// The only reference-typed member. Nothing here fills it, so readers must allow for null.
    /// </summary>
    public HeroGear HeroGear { get; set; }
    public int ItemId { get; set; }
    public int ProductNo { get; set; }
    public int SortNo { get; set; }
    public int StoreId { get; set; }
    public int Type { get; set; }
}
