/// <summary>
/// 마법사 전직 영웅 ID (PopupAdvanceQuest.DisplayEquipmentImage의 영웅 ID와 무기 종류: 31 GearType.WeaponRightStaff(105), 32 WeaponRightDistortion(106))
/// </summary>
public enum MagicianWeaponAdvanced
{
    AdvancedMagician = 31,
    AdvancedWizard = 32,
}
