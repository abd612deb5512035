/// <summary>
/// 보상 종류: 보상 항목의 type (장비/아이템)과 보상 화면의 보상 구분.
/// </summary>
public enum RewardType
{
    NONE = 0,
    EQUIPMENT = 1,
    ITEM = 2,
    DAILY_ACCESS,
    DAILY_ACTIVE,
    DAILY_CHARGE,
    HERO_LEVEL,
    CONTINUATION_LOGIN,
    CONTINUATION_CHARGE,
    CUMULATIVE_LOGIN,
    CUMULATIVE_CHARGE,
    CUMULATIVE_CONSUM,
    POINT30_CARD,
    POINT30_DIA,
}
