/// <summary>
/// 영웅 이름 변경 응답 코드
/// </summary>
public enum ResponseChangeHeroName
{
    Succeeded = 0,
    NoAccountItem = 1,
    InvalidNickName = 2,
    DuplicateNickName = 3,
    NotAllowBlank = 4,
    NotAllowSpeciaWord = 5,
}
