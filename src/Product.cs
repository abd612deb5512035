/*
 * Holds one store product and parses its start and end times from text at construction.
 */
using System;

/// <summary>
/// Game model: product, with the members its users read.
/// </summary>
public class Product
{
    public Product(int productId, int nStoreId, int nCategoryId, int itemId, bool isItemOwned, int originalPrice, int price, float discountRate, int sortNo, string startTime, string endTime, int tagType)
    {
        ProductId = productId;
        StoreId = nStoreId;
        CategoryId = nCategoryId;
        ItemId = itemId;
        IsItemOwned = isItemOwned;
        OriginalPrice = originalPrice;
        Price = price;
        DiscountRate = discountRate;
        SortNo = sortNo;
        // Both times must match this exact pattern, including an offset such as +09:00, or
        // ParseExact throws FormatException. .DateTime then keeps the written clock time and drops
        // the offset. A null provider means the current culture.
        StartTime = DateTimeOffset.ParseExact(startTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        EndTime = DateTimeOffset.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        TagType = tagType;
    }

    public int CategoryId { get; set; }
    public float DiscountRate { get; set; }
    public DateTime EndTime { get; set; }
    public bool IsItemOwned { get; set; }
    public int ItemId { get; set; }
    public int OriginalPrice { get; set; }
    /// <summary>
    /// Receives the int price argument, widened to long.
    /// </summary>
    public long Price { get; set; }
    public int ProductId { get; set; }
    public int SortNo { get; set; }
    public DateTime StartTime { get; set; }
    public int StoreId { get; set; }
    public int TagType { get; set; }
}
