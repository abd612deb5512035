/// <summary>
/// Market product item status type values, as the game code names them.
/// </summary>
public enum MarketProductItemStatusType
{
    SALESED,
}
