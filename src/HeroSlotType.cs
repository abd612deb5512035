/// <summary>
/// Hero slot type codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class HeroSlotType
{
    public const int Gear = 1;
}
