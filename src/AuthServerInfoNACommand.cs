/// <summary>
/// 네이티브 API "AuthServerInfo" 호출. 요청에 덧붙이는 값은 없다.
/// </summary>
public class AuthServerInfoNACommand : NativeApiCommand
{
    public AuthServerInfoNACommand() : base("AuthServerInfo")
    {
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new AuthServerInfoNAResponse();
    }
}
