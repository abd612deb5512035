/// <summary>
/// Valuable type codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class ValuableType
{
    public const int vtINVENITEM_GEAR = 0;
}
