/// <summary>
/// Receive status values, as the game code names them.
/// </summary>
public enum ReceiveStatus
{
    Received,
}
