/// <summary>
/// AuthServerCommand의 응답 기반.
/// </summary>
public class AuthServerResponse : ApiResponse
{
}
