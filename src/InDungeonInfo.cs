/// <summary>
/// 내 영웅이 지금 있는 곳: 장소 종류, 던전 ID와 난이도, 파티 던전이면 파티 인스턴스 ID
/// </summary>
public class InDungeonInfo
{
    public PlayerLocation Location { get; set; }
    public int DungeonId { get; set; }
    public int DungeonDifficultyLevel { get; set; }
    public long PartyInstanceId { get; set; }
}
