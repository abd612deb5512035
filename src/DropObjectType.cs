/// <summary>
/// Drop object type values, as the game code names them.
/// </summary>
public enum DropObjectType
{
    UNDEFINED = 0,
    GEAR,
    ITEM,
}
