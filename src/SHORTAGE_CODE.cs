/// <summary>
/// Shortage code values, as the game code names them.
/// </summary>
public enum SHORTAGE_CODE
{
    BEAD,
    WEALTH,
}
