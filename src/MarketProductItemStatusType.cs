/// <summary>
/// A market listing's status: 2 sold (the exchange popup's notice mark takes status 2 as sold).
/// </summary>
public enum MarketProductItemStatusType
{
    SALESED = 2,
}
