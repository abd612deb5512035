/// <summary>
/// 공용 정의 값
/// </summary>
public static class Define
{
    /// <summary>
    /// 메뉴 활성화 번호 (MenuActivation.ActivationNo)
    /// </summary>
    public enum E_MENU_ACTIVATION
    {
        ULTIMATE_MARBLE = 38,
        ULTIMATE_INHERIT_CONTENTS = 39,
    }
}
