/// <summary>
/// 수련 팝업 메뉴 페이지 (GameUI.OpenTrainingPopup 의 nType, 팝업 코드 1200 + nType).
/// </summary>
public enum EnTeacherbook
{
    Bronze = 1,
    Silver = 2,
    Gold = 3,
}
