/// <summary>
/// Empty marker interface: it declares no members for implementers.
/// </summary>
public interface IAnimationEffectEventControl
{
}
