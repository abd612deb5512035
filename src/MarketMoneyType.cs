/// <summary>
/// The market's currency setting: 1 diamonds (the exchange popup: "MoneyType 1 shows only diamonds and 2 only gold").
/// </summary>
public enum MarketMoneyType
{
    Diamond = 1,
}
