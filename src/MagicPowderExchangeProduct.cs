/// <summary>
/// Exchange-store product with fixed store, category, division, price, gear or item, and limit
/// data. ExchangedCount is the only value that changes: it comes from the constructor, rises by one
/// with each UpdateExchangedCount call, or is overwritten by SetExchangedCount.
/// </summary>
public class MagicPowderExchangeProduct
{
    public MagicPowderExchangeProduct(int nProductId, int nStoreId, int nCategoryId, int nDivision, int nPrice, int nType, int nGearId, int nItemId, int nItemCount, int nLimitCount, int nSortNo, int nExchangedCount)
    {
        ProductId = nProductId;
        StoreId = nStoreId;
        CategoryId = nCategoryId;
        Division = nDivision;
        Price = nPrice;
        Type = nType;
        GearId = nGearId;
        ItemId = nItemId;
        ItemCount = nItemCount;
        LimitCount = nLimitCount;
        SortNo = nSortNo;
        ExchangedCount = nExchangedCount;
    }
    public int ProductId { get; private set; }
    public int StoreId { get; private set; }
    public int CategoryId { get; private set; }
    public int Division { get; private set; }
    public int Price { get; private set; }
    public int Type { get; private set; }
    public int GearId { get; private set; }
    public int ItemId { get; private set; }
    public int ItemCount { get; private set; }
    public int LimitCount { get; private set; }
    public int SortNo { get; private set; }
    public int ExchangedCount { get; private set; }

    /// <summary>
    /// Adds one without comparing against LimitCount; for example, 2 with a limit of 3 becomes 3,
    /// and a further call makes 4.
    /// </summary>
    public void UpdateExchangedCount()
    {
        ExchangedCount += 1;
    }
    public void SetExchangedCount(int nCount)
    {
        ExchangedCount = nCount;
    }
}
