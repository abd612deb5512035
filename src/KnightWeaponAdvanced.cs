/// <summary>
/// 기사 전직 영웅 ID (PopupAdvanceQuest.DisplayEquipmentImage의 영웅 ID와 무기 종류: 11 GearType.WeaponBothSword(101), 12 WeaponLeft(102))
/// </summary>
public enum KnightWeaponAdvanced
{
    AdvancedKnight = 11,
    AdvancedChampion = 12,
}
