/// <summary>
/// 클라이언트 플랫폼
/// </summary>
public enum EnPlatformID
{
    ANDROID = 1,
    IOS = 2,
    ONESTORE = 3,
    TW_MYCARD = 4,
}
