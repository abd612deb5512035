/// <summary>
/// 장착 슬롯 ID (EquippedHeroGear.SlotId). 2/3 반지, 4/5 시계는 짝 슬롯이고 6 무기, 7 보조 무기, 12 목걸이.
/// </summary>
public enum GearSlot
{
    Armor = 1,
    Ring1 = 2,
    Ring2 = 3,
    WatchLeft = 4,
    WatchRight = 5,
    Weapon = 6,
    WeaponAccessory = 7,
    Helm = 8,
    Glove = 9,
    Boots = 10,
    Necklace = 12,
}
