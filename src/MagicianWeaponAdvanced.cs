/// <summary>
/// 마법사 전직 영웅 ID
/// </summary>
public enum MagicianWeaponAdvanced
{
    AdvancedMagician = 8,
    AdvancedWizard = 9,
}
