/// <summary>
/// 거래소 상품 종류
/// </summary>
public enum ProductType
{
    Undefined = 0,
    Gear,
    Item,
    Pet,
    Gold,
    Cash,
}
