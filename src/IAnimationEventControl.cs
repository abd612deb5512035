/// <summary>
/// Declares no members; implementing it only tags a type.
/// </summary>
public interface IAnimationEventControl
{
}
