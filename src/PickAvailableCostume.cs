/// <summary>
/// Game model: pick available costume, with the members its users read.
/// </summary>
public class PickAvailableCostume
{
    public PickAvailableCostume(int storeId, int categoryId, int itemId, int sortNo)
    {
        StoreId = storeId;
        CategoryId = categoryId;
        ItemId = itemId;
        SortNo = sortNo;
    }

    public int CategoryId { get; set; }
    public int ItemId { get; set; }
    public int SortNo { get; set; }
    public int StoreId { get; set; }
}
