/// <summary>
/// Daily event type values, as the game code names them.
/// </summary>
public enum DailyEventType
{
    BossSlayerEvent,
    ChargeMasterEvent,
    ConsumeMasterEvent,
    SuperCashbackEvent,
}
