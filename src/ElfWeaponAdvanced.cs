/// <summary>
/// 엘프 전직 영웅 ID
/// </summary>
public enum ElfWeaponAdvanced
{
    AdvancedElven = 6,
    AdvancedEnhancedElven = 7,
}
