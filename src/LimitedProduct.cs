/// <summary>
/// Tracks one limited-stock product under a master record: fixed item, price and limit data plus
/// two counters. SetSellCount replaces SellCount outright, and UpdateCount raises BuyCount one at a
/// time. RemainCount is worked out on each read from TotalCount and SellCount.
/// </summary>
public class LimitedProduct
{
    public LimitedProduct(
        int nProductId,
        int nMasterId,
        int nItemId,
        int nItemCount,
        bool bIsItemOwned,
        int nTotalCount,
        int nLimitCount,
        int nOriginalPrice,
        int nPrice,
        int nDiscountRate,
        int nSortNo,
        int nSellCount,
        int nBuyCount)
    {
        ProductId = nProductId;
        MasterId = nMasterId;
        ItemId = nItemId;
        ItemCount = nItemCount;
        IsItemOwned = bIsItemOwned;
        TotalCount = nTotalCount;
        LimitCount = nLimitCount;
        OriginalPrice = nOriginalPrice;
        Price = nPrice;
        DiscountRate = nDiscountRate;
        SortNo = nSortNo;
        SellCount = nSellCount;
        BuyCount = nBuyCount;
    }
    public int ProductId { get; private set; }
    public int MasterId { get; private set; }
    public int ItemId { get; private set; }
    public int ItemCount { get; private set; }
    public bool IsItemOwned { get; private set; }
    public int TotalCount { get; private set; }
    public int LimitCount { get; private set; }
    public int OriginalPrice { get; private set; }
    public int Price { get; private set; }
    public int DiscountRate { get; private set; }
    public int SortNo { get; private set; }
    public int SellCount { get; private set; }
    public int BuyCount { get; private set; }
    /// <summary>
    /// There is no clamping: 100 total with 37 sold gives 63, and a sell count above the total
    /// gives a negative value.
    /// </summary>
    public int RemainCount { get { return TotalCount - SellCount;} }

    /// <summary>
    /// Adds exactly one per call and does not check LimitCount.
    /// </summary>
    public void UpdateCount()
    {
        BuyCount += 1;
    }
    public void SetSellCount(int nSellCount)
    {
        SellCount = nSellCount;
    }
}
