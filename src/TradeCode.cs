/// <summary>
/// 거래 결과 코드. 값은 GameUIController.TradeExceptionMessage의 메시지 번호다.
/// </summary>
public static class TradeCode
{
    public enum TRADE_RESULT_CODE
    {
        INVALID_LOCK = 0,
        TRADING = 1,
        INVALID_TRADER = 2,
        INVALID_CONFORM = 3,
        INVALID_GOLD = 4,
        INVALID_INVENTORY = 5,
        INVALID_GEM = 6,
        INVALID_CONFORM_OTHERTRADER = 7,
        NOT_TRADE_BEHAVIOR = 8,
    }
}
