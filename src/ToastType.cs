/// <summary>
/// 토스트 종류. 값은 프리팹 번호(gui_toast:ToastNN)이다: 0 일반, 1 기본(획득 알림), 2/3 전투력 증가/감소,
/// 4 경험치, 5 전투력 변화.
/// </summary>
public enum ToastType
{
    Normal = 0,
    TopRight = 1,
    EXP = 4,
    Battle = 5,
    Skill = 6,
    SetOption = 7,
    SetTitle = 8,
    IMAGE_AND_TEXT = 9,
}
