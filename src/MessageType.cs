/// <summary>
/// Message type values, as the game code names them.
/// </summary>
public enum MessageType
{
    Reward,
}
