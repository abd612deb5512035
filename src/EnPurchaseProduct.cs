/// <summary>
/// 구매 상품 종류 (PurchaseProduct.Type)
/// </summary>
public static class EnPurchaseProduct
{
    public const int GrowthPackage = 2;
    public const int UltimateAwakeningPackage = 3;
}
