/// <summary>
/// 공용 구분 값
/// </summary>
public static class EnumDefine
{
    /// <summary>
    /// 길드원 등급: 1 길드장, 2 기사, 3 일반
    /// </summary>
    public enum guildMemberGrade
    {
        MASTER = 1,
        KNIGHT = 2,
        DEFAULT = 3,
    }
}
