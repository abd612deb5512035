/// <summary>
/// 장착 슬롯 (GearSlot과 같은 번호)
/// </summary>
public enum UserEquipSlot
{
    Weapon = GearSlot.Weapon,
}
