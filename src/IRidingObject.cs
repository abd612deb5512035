/// <summary>
/// Declares no members; it only tags implementing types.
/// </summary>
public interface IRidingObject
{
}
