/// <summary>
/// En connect mode values, as the game code names them.
/// </summary>
public enum EnConnectMode
{
    UNITY_ONLY,
    WITH_SDK,
}
