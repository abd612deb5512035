/// <summary>
/// The new-server popup's event toggles (Toggle0 level-up master, 1 boss slayer, 2 charge master, 3 consume master,
/// 4 super cashback, as PopupNewServerControl builds and marks them).
/// </summary>
public enum DailyEventType
{
    BossSlayerEvent = 1,
    ChargeMasterEvent = 2,
    ConsumeMasterEvent = 3,
    SuperCashbackEvent = 4,
}
