/// <summary>
/// 캐릭터 팝업 페이지 (GameUI.OpenCharacterPopup 의 nDv, 팝업 코드 100 + nDv).
/// </summary>
public enum EnPopupCharacterPage
{
    Equipment = 0,
    Elemental = 2,
    Pet = 5,
    Tarot = 6,
}
