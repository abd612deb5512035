/// <summary>
/// Attacker type codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class AttackerType
{
    public const int MONSTER = 0;
    public const int SKILL = 1;
}
