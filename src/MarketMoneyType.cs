/// <summary>
/// Market money type values, as the game code names them.
/// </summary>
public enum MarketMoneyType
{
    Diamond,
}
