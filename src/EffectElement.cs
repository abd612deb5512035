/// <summary>
/// Effect element codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class EffectElement
{
    public const int ADD_ACCURACY_RATE = 0;
    public const int ADD_DODGE_RATE = 1;
    public const int ADD_MAGICAL_ATTACK_POWER = 2;
    public const int ADD_MAGICAL_DEFENSE = 3;
    public const int ADD_MAX_HP = 4;
    public const int ADD_PHYSICAL_ATTACK_POWER = 5;
    public const int ADD_PHYSICAL_DEFENSE = 6;
}
