/// <summary>
/// Actor state values, as the game code names them.
/// </summary>
public enum ActorState
{
    Attack,
    Idle,
    Move,
}
