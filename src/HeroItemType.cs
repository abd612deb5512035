/// <summary>
/// Hero item type values, as the game code names them.
/// </summary>
public enum HeroItemType
{
    Consume,
    Gear,
    Marble,
}
