/// <summary>
/// Display type values, as the game code names them: the ranking popup's boards are its Toggle0 to Toggle4
/// (Toggle0 is the battle power board), the pet popup's displays its Toggle0 and Toggle1.
/// </summary>
public enum DisplayType
{
    BattlePower = 0,
    Level = 1,
    Gold = 2,
    FieldOfHonor = 3,
    AbyssTower = 4,
    Pet = 0,
    Bead = 1,
}
