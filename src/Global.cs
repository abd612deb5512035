/// <summary>
/// 공용 정의 값
/// </summary>
public static class Global
{
    /// <summary>
    /// 스토리 던전 난이도
    /// </summary>
    public enum EStoryDungeonDifficulty
    {
        Normal = 1,
        Hard,
        Nightmare,
        Hercules,
    }
}
