/// <summary>
/// 게임서버 API 응답의 result 값.
/// </summary>
public enum DBErrorCode
{
    SUCCESS = 0,
    HERO_IN_GUILD = 101,
    HERO_IN_PARTY = 102,
    HERO_ALREADY_BLOCKED = 103,
}
