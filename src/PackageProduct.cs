using System.Collections.Generic;

/// <summary>
/// Game model: package product, with the members its users read.
/// </summary>
public class PackageProduct
{
    public PackageProduct(int productId, int buyCount, int buyLimitCount, string imageName, int inAppProductId, string inAppProductKey, string priceString)
    {
        ProductId = productId;
        BuyCount = buyCount;
        BuyLimitCount = buyLimitCount;
        ImageName = imageName;
        InAppProductId = inAppProductId;
        InAppProductKey = inAppProductKey;
        PriceString = priceString;
    }

    public int BuyCount { get; set; }
    public int BuyLimitCount { get; set; }
    /// <summary>
    /// 구매 한도가 없거나 아직 남았으면 살 수 있다.
    /// </summary>
    public bool Buyable { get { return BuyLimitCount <= 0 || BuyCount < BuyLimitCount; } }
    public string ImageName { get; set; }
    public int InAppProductId { get; set; }
    public string InAppProductKey { get; set; }
    public List<PackageProductItem> PackageProductItemList { get; set; } = new List<PackageProductItem>();
    public string PriceString { get; set; }
    public int ProductId { get; set; }
}
