/// <summary>
/// En game preferences setting values, as the game code names them.
/// </summary>
public enum EnGamePreferencesSetting
{
    LOW,
    MEDIUM,
    OFF,
    ON,
    VERY_HIGH,
    VERY_LOW,
}
