/// <summary>
/// 제련소 바로가기 코드 (GameUI.ShortCutRefinery): 십의 자리 = 작업장 + 1, 일의 자리 = 메뉴 + 1 (팝업 코드 1900 + 값).
/// </summary>
public enum EnRefineryRoute
{
    Enhancement = 11,
    Potential = 12,
    Upgrade = 21,
    ItemCraft = 41,
    RefinementStone = 44,
}
