/// <summary>
/// 기사 전직 영웅 ID
/// </summary>
public enum KnightWeaponAdvanced
{
    AdvancedKnight = 4,
    AdvancedChampion = 5,
}
