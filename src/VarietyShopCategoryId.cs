/// <summary>
/// The shop a limited-product request is for: 0 the variety shop, 1 the luxury shop (GameUI.SendLimitedProductMasterInfo).
/// </summary>
public enum VarietyShopCategoryId
{
    FASHION = 0,
}
