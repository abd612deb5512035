/// <summary>
/// Abnormal state type values, as the game code names them.
/// </summary>
public enum AbnormalStateType
{
    CC,
    DECREASE_ALL_STATS,
    DECREASE_HIT_RATIO,
    DECREASE_HP_PER_SECOND,
    DECREASE_MOVE_SPEED,
    DECREASE_MP_PER_SECOND,
    INCREASE_HP_PER_SECOND,
}
