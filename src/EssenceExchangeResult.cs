/// <summary>
/// Essence exchange result values, as the game code names them.
/// </summary>
public enum EssenceExchangeResult
{
    EventPeriodEndedOperate,
}
