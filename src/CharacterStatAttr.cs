/// <summary>
/// Character stat attr values, as the game code names them.
/// </summary>
public enum CharacterStatAttr
{
    ATTR_ATTACK_BLOCK,
    ATTR_ATTACK_DEFENSE,
    ATTR_ATTACK_POWER,
    ATTR_FP_COMSUME,
    ATTR_HP_PER_HIT,
    ATTR_MAX_HP,
    ATTR_MOVE_SPEED,
    ATTR_SPECIAL_ATTACK_DEFENSE,
    ATTR_SPECIAL_ATTACK_POWER,
    ATTR_SUCCESS_RATIO,
}
