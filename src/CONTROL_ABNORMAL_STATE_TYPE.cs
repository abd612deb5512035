/// <summary>
/// Crowd-control abnormal state ids: 4 the stun (its effect above the head), 17 the sand of time (at the feet), as
/// CPlayerObject's crowd-control case tells them apart.
/// </summary>
public enum CONTROL_ABNORMAL_STATE_TYPE
{
    STUN = 4,
    SAND_OF_TIME = 17,
}
