/// <summary>
/// Pet state values, as the game code names them.
/// </summary>
public enum PetState
{
    RIDING,
}
