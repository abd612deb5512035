/// <summary>
/// 장착 슬롯 ID (EquippedHeroGear.SlotId). 2/3 반지, 4/5 시계는 짝 슬롯이고 6 무기, 7 보조 무기, 8 머리, 9 몸통, 10 손, 11 다리
/// (SwitchEquipment가 8000~11000 기본 모델을 입히는 슬롯), 12 목걸이.
/// </summary>
public enum GearSlot
{
    Ring1 = 2,
    Ring2 = 3,
    WatchLeft = 4,
    WatchRight = 5,
    Weapon = 6,
    WeaponAccessory = 7,
    Helm = 8,
    Armor = 9,
    Glove = 10,
    Boots = 11,
    Necklace = 12,
}
