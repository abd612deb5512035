/// <summary>
/// 서비스 이관 "ServiceRelocationStartEmailChange"의 응답.
/// </summary>
public class ServiceRelocationStartEmailChangeASResponse : AuthServerResponse
{
}
