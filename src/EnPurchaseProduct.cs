/// <summary>
/// 구매 상품 종류 (PurchaseProduct.Type). 보상 팝업의 탭을 여는 상품: Toggle1(30일 보상)은 2, Toggle7(30일 다이아)은 6을 판다.
/// </summary>
public static class EnPurchaseProduct
{
    public const int GrowthPackage = 2;
    public const int UltimateAwakeningPackage = 6;
}
