/// <summary>
/// 무기 모델 번호
/// </summary>
public enum eWeaponIdx
{
    WeaponBase = 1,
    Weapon2 = 2,
    Weapon3 = 3,
}
