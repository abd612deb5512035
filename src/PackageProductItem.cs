/// <summary>
/// Game model: package product item, with the members its users read.
/// </summary>
public class PackageProductItem
{
    public PackageProductItem(int nProductId, int itemId, int count, bool owned)
    {
        ProductId = nProductId;
        ItemId = itemId;
        Count = count;
        Owned = owned;
    }

    public int Count { get; set; }
    public int ItemId { get; set; }
    public bool Owned { get; set; }
    public int ProductId { get; set; }
}
