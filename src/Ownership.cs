/// <summary>
/// Ownership values, as the game code names them.
/// </summary>
public enum Ownership
{
    None = 0,
    Controller,
    Subcontroller,
    Subordination,
    Target,
}
