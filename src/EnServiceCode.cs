/// <summary>
/// 서비스 지역 코드
/// </summary>
public enum EnServiceCode
{
    KR = 1,
    TW,
    JP,
    PH,
    RU,
    ME,
}
