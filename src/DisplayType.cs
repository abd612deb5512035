/// <summary>
/// Display type values, as the game code names them.
/// </summary>
public enum DisplayType
{
    AbyssTower,
    BattlePower,
    Bead,
    FieldOfHonor,
    Gold,
    Level,
    Pet,
}
