/// <summary>
/// 서비스 이관 "ServiceRelocationEmailChange"의 응답.
/// </summary>
public class ServiceRelocationEmailChangeASResponse : AuthServerResponse
{
}
