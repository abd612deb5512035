/// <summary>
/// 서비스 이관 "ServiceRelocationStartEmailResend"의 응답.
/// </summary>
public class ServiceRelocationStartEmailResendASResponse : AuthServerResponse
{
}
