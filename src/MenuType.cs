/// <summary>
/// 메뉴 종류 (MenuActivation.MenuType)
/// </summary>
public static class MenuType
{
    public const int STAGE_LEVELING_UP = 1;
}
