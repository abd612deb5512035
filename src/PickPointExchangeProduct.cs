/// <summary>
/// 뽑기 포인트 교환 상품: 가격, 보상, 교환 한도와 교환한 횟수
/// </summary>
public class PickPointExchangeProduct
{
    /// <summary>
    /// Stores all twelve arguments unchanged. ExchangedCount starts at whatever count the caller
    /// passes, and LimitCount is kept only as data, with no check against it here.
    /// </summary>
    public PickPointExchangeProduct(int productId, int storeId, int categoryId, int division, int pickPoint, int type, int gearId, int itemId, int itemCount, int limitCount, int sortNo, int exchangedCount)
    {
        ProductId = productId;
        StoreId = storeId;
        CategoryId = categoryId;
        Division = division;
        PickPoint = pickPoint;
        Type = type;
        GearId = gearId;
        ItemId = itemId;
        ItemCount = itemCount;
        LimitCount = limitCount;
        SortNo = sortNo;
        ExchangedCount = exchangedCount;
    }

    public int CategoryId { get; set; }
    public int Division { get; set; }
    public int ExchangedCount { get; set; }
    public int GearId { get; set; }
    public int ItemCount { get; set; }
    public int ItemId { get; set; }
    public int LimitCount { get; set; }
    public int PickPoint { get; set; }
    public int ProductId { get; set; }
    public int SortNo { get; set; }
    public int StoreId { get; set; }
    public int Type { get; set; }

    /// <summary>
    /// Overwrites the count with the given total, with no range check.
    /// </summary>
    public void SetExchangedCount(int nCount)
    {
        ExchangedCount = nCount;
    }

    /// <summary>
    /// Adds one without comparing against LimitCount, so a product at 3 of 3 would read 4 after
    /// another call.
    /// </summary>
    public void UpdateExchangedCount()
    {
        ExchangedCount++;
    }
}
