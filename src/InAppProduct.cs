/*
 * Store product records: each InAppProduct carries its key, a price string, a UnOwnDia amount and
 * first-purchase terms, plus per-store prices as InAppProductPrice entries. SkuDetails, a LitJson
 * JsonData value, starts null and is the product's only settable property.
 */
using LitJson;

public class InAppProduct
{
    public InAppProduct(int nInAppProductId, string sInAppProductKey, string sPrice, int nUnOwnDia,
        bool bIsAvailableFirstPurchase, int nFirstPurchaseOwnDia, int nFirstPurchaseDiscountRate)
    {
        InAppProductId = nInAppProductId;
        InAppProductKey = sInAppProductKey;
        Price = sPrice;
        UnOwnDia = nUnOwnDia;
        IsAvailableFirstPurchase = bIsAvailableFirstPurchase;
        FirstPurchaseOwnDia = nFirstPurchaseOwnDia;
        FirstPurchaseDiscountRate = nFirstPurchaseDiscountRate;
        // Starts empty; per-store prices are added through the exposed list.
        InAppProductPriceList = new System.Collections.Generic.List<InAppProductPrice>();
        // Null until assigned after construction, so readers have to handle the unset case.
        SkuDetails = null;
    }

	public int InAppProductId { get; private set; }

	public string InAppProductKey { get; private set; }

    public string Price { get; private set; }

    public int UnOwnDia { get; private set; }

    public bool IsAvailableFirstPurchase { get; private set; }

    public int FirstPurchaseOwnDia { get; private set; }

    public int FirstPurchaseDiscountRate { get; private set; }

	public JsonData SkuDetails { get; set; }

    public System.Collections.Generic.List<InAppProductPrice> InAppProductPriceList { get; private set; }
}

public class InAppProductPrice
{
    public InAppProductPrice(int nInAppProductId, int nStoreType, string sPriceString)
    {
        InAppProductId = nInAppProductId;
        StoreType = nStoreType;
        PriceString = sPriceString;
    }

    public int InAppProductId { get; private set; }

    public int StoreType { get; private set; }

	/// <summary>
	/// PriceString has a public setter, unlike the ids, so a store price can be replaced in place.
	/// </summary>
	public string PriceString { get; set; }
}
