/*
 * Holds one purchasable product and links it to shared data in the Config singleton. The
 * constructor looks up the display name and the matching in-app product, so Config.instance.Dic
 * and InAppProductList must be loaded before any product is built. BuyCount does not keep a count
 * on the product itself. It reads and writes a per-product PurchaseProductBuyCount entry in
 * Config.instance.PurchaseProductBuyCountList, creating the entry the first time it is touched.
 * PriceString picks the price entry that matches the store type reported by Config.
 */
using System;

public class PurchaseProduct
{
    public PurchaseProduct(int nProductId, int nInAppProductId, string sName, string sNameKey, int nAddOwnDia, int nAddUnOwnDia
        , int nDiscountRate, int nEventLimitCount, int nTagType, int nSortNo, DateTime startTime, DateTime endTime, int nType
        , string sImgFileName, bool bSaleable, bool bDisplay)
    {
        ProductId = nProductId;
        InAppProductId = nInAppProductId;
        // Name is looked up in Config.instance.Dic by the key, so the key must be present there
        // when the product is constructed.
        Name = Config.instance.Dic[sNameKey];
        NameKey = sNameKey;
        AddOwnDia = nAddOwnDia;
        AddUnOwnDia = nAddUnOwnDia;
        DiscountRate = nDiscountRate;
        EventLimitCount = nEventLimitCount;
        TagType = nTagType;
        SortNo = nSortNo;
        Type = nType;

        StartTime = startTime;
        EndTime = endTime;
        ImgFileName = sImgFileName;
        Saleable = bSaleable;

        Display = bDisplay;

        // This can be null when no in-app product has this id; PriceString checks for that and
        // returns an empty string.
        InAppProduct = Config.instance.InAppProductList.Find(a => a.InAppProductId == InAppProductId);
    }

    public int ProductId { get; set; }
    public int InAppProductId { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int AddOwnDia { get; set; }
    public int AddUnOwnDia { get; set; }
    public int DiscountRate { get; set; }
    public int EventLimitCount { get; set; }
    public int TagType { get; set; }
    public int SortNo { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public string ImgFileName { get; set; }
    public bool Saleable { get; set; }
    public bool Display { get; set; }

    /// <summary>
    /// Even the getter can change shared state. If ProductId 5 has no entry, reading BuyCount adds
    /// (5, 0, 0) to the shared list and returns 0.
    /// </summary>
    public int BuyCount
    {
        get
        {
            var findObject = Config.instance.PurchaseProductBuyCountList.Find(id => id.ProductId == ProductId);
            if (findObject == null)
            {
                PurchaseProductBuyCount purchaseProductBuyCount = new PurchaseProductBuyCount(ProductId, 0, 0);
                Config.instance.PurchaseProductBuyCountList.Add(purchaseProductBuyCount);

                return purchaseProductBuyCount.BuyCount;
            }
            else
            {
                return findObject.BuyCount;
            }
        }

        // This keeps one entry per ProductId. An existing entry is overwritten, and a missing one
        // is created with zeros before the value is stored.
        set
        {
            var findObject = Config.instance.PurchaseProductBuyCountList.Find(id => id.ProductId == ProductId);
            //현재 갖고 있는 구매 횟수 데이터가 있으면 그 값을 갱신 처리
            if (findObject != null)
            {
                findObject.BuyCount = value;
            }
            //없으면 생성
            else
            {
                PurchaseProductBuyCount purchaseProductBuyCount = new PurchaseProductBuyCount(ProductId, 0, 0);
                Config.instance.PurchaseProductBuyCountList.Add(purchaseProductBuyCount);
                purchaseProductBuyCount.BuyCount = value;
            }
        }
    }
    public InAppProduct InAppProduct { get; set; }
    public int Type { get; set; }
    /// <summary>
    /// Returns an empty string when there is no in-app product or when no price entry matches the
    /// current store type.
    /// </summary>
    public string PriceString
    {
        get
        {
            if (InAppProduct == null)
                return string.Empty;

            var priceObject = InAppProduct.InAppProductPriceList.Find(a => a.StoreType == Config.instance.GetStoreType());
            if (priceObject == null)
                return string.Empty;

            return priceObject.PriceString;
        }
    }
}
