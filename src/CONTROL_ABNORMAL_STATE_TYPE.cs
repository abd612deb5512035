/// <summary>
/// Control abnormal state type values, as the game code names them.
/// </summary>
public enum CONTROL_ABNORMAL_STATE_TYPE
{
    SAND_OF_TIME,
    STUN,
}
