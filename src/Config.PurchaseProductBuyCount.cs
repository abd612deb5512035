/// <summary>
/// Per-product purchase counter kept in Config's shared list; only BuyCount can change after
/// construction.
/// </summary>
public class PurchaseProductBuyCount
{
    public PurchaseProductBuyCount(int nProductId, int nEventCount, int nBuyCount)
    {
        ProductId = nProductId;
        EventCount = nEventCount;
        BuyCount = nBuyCount;
    }

    public int ProductId { get; private set; }
    public int EventCount { get; private set; }
    public int BuyCount { get; set; }
}
