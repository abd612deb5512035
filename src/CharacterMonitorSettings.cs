/// <summary>
/// 캐릭터 모니터(개발용 캐릭터 뷰어)의 애니메이션 이벤트 재생 여부. 모니터의 토글이 바꾼다.
/// </summary>
public static class CharacterMonitorSettings
{
    public static bool IsPlayCastingEvent = true;
    public static bool IsPlayHitEvent = true;
    public static bool IsPlaySummonEvent = true;
    public static bool IsPlayProjectileEvent = true;
    public static bool IsPlayBulletHitEvent = true;
}
