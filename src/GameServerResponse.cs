/// <summary>
/// GameServerCommand의 응답 기반.
/// </summary>
public class GameServerResponse : ApiResponse
{
}
