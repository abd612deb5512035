/// <summary>
/// Abnormal state types, as CMonsterObject names the cases that CPlayerObject writes as numbers: 1 the slow
/// (move speed), 4 crowd control, 5-7 the per-second effects. Which of 5-7 is which, and the all-stats and
/// hit-ratio types, are guesses (they only need to differ from the rest).
/// </summary>
public enum AbnormalStateType
{
    DECREASE_MOVE_SPEED = 1,
    CC = 4,
    INCREASE_HP_PER_SECOND = 5,
    DECREASE_HP_PER_SECOND = 6,
    DECREASE_MP_PER_SECOND = 7,
    DECREASE_HIT_RATIO = 2,
    DECREASE_ALL_STATS = 8,
}
