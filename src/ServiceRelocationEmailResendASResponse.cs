/// <summary>
/// 서비스 이관 "ServiceRelocationEmailResend"의 응답.
/// </summary>
public class ServiceRelocationEmailResendASResponse : AuthServerResponse
{
}
