/// <summary>
/// 게임 정의 값
/// </summary>
public static class GameDefine
{
    /// <summary>
    /// 빗자루(탈것) 모델 번호
    /// </summary>
    public enum eBroomID
    {
        Magikoon = 1,
        PumpkinCar,
        GhostBroom,
        HorrorCrow,
        HorrorCrowCar,
        PlatinumOrb,
    }
}
