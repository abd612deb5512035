/// <summary>
/// Screen spots a toast can be placed at.
/// </summary>
public enum ToastPosition
{
    Center,
    Top,
    Bottom,
    BattlePower,
    Center2,
}
