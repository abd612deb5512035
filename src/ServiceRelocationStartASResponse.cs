/// <summary>
/// 서비스 이관 "ServiceRelocationStart"의 응답.
/// </summary>
public class ServiceRelocationStartASResponse : AuthServerResponse
{
}
