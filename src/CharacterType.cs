/// <summary>
/// 장비의 캐릭터 구분: all(0) = 모든 캐릭터, hideon = 모든 캐릭터용 장비가 빌리는 영웅, end = 기본 영웅의 마지막 ID
/// </summary>
public enum CharacterType
{
    all = 0,
    hideon = 1,
    end = 3,
}
