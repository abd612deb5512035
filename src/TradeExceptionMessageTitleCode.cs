/// <summary>
/// 거래 중이라 할 수 없는 일의 메시지 번호 (GameUIController.TradeExceptionMessage)
/// </summary>
public enum TradeExceptionMessageTitleCode
{
    TRADE_GEAR_ENCHANT = 99,
}
