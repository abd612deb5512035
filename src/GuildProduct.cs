/// <summary>
/// Describes a guild shop product, with its level requirement, daily limit, guild point cost, item,
/// count and sort order. BuyCount starts at zero.
/// </summary>
public class GuildProduct
{
    public GuildProduct(int nProductId, int nRequiredGuildLevel, int nDailyChangeLimit, int nGuildPoint, int nItemId, int nCount, int nSortNo)
    {
        ProductId = nProductId;
        RequiredGuildLevel = nRequiredGuildLevel;
        DailyChangeLimit = nDailyChangeLimit;
        GuildPoint = nGuildPoint;
        ItemId = nItemId;
        Count = nCount;
        SortNo = nSortNo;
        BuyCount = 0;
    }

    /// <summary>
    /// Builds a product from only an id and a count, with every other setting zero.
    /// </summary>
    public GuildProduct(int nProductId, int nCount)
    {
        ProductId = nProductId;
        RequiredGuildLevel = 0;
        DailyChangeLimit = 0;
        GuildPoint = 0;
        ItemId = 0;
        Count = nCount;
        SortNo = 0;
        BuyCount = 0;
    }

    public int ProductId { get; private set; }
    public int RequiredGuildLevel { get; private set; }
    public int DailyChangeLimit { get; private set; }
    public int GuildPoint { get; private set; }
    public int ItemId { get; private set; }
    public int Count { get; private set; }
    public int SortNo { get; private set; }
    /// <summary>
    /// The only member that can be written after construction.
    /// </summary>
    public int BuyCount { get; set; }
}
