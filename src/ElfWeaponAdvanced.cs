/// <summary>
/// 엘프 전직 영웅 ID (PopupAdvanceQuest.DisplayEquipmentImage의 영웅 ID와 무기 종류: 21 GearType.WeaponRightSword(103), 22 WeaponRightBow(107))
/// </summary>
public enum ElfWeaponAdvanced
{
    AdvancedElven = 21,
    AdvancedEnhancedElven = 22,
}
