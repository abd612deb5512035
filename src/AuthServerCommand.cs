/*
 * Posts commands to the auth server. Subclasses override CreateResponse to supply their own
 * response type, and NewResponse passes it to the base.
 */
using System.Collections;

/// <summary>
/// 인증서버 API 명령: 요청 JSON을 Config.instance.AuthServerApiUrl/{API 이름} 으로 POST한다.
/// </summary>
public abstract class AuthServerCommand : ApiCommand
{
    protected AuthServerCommand(string sApiName)
        : base(sApiName)
    {
    }

    protected virtual AuthServerResponse CreateResponse()
    {
        return new AuthServerResponse();
    }

    protected override ApiResponse NewResponse()
    {
        return CreateResponse();
    }

    protected override IEnumerator Transmit(string sRequest)
    {
        // Config's URL is read again at every send.
        return PostJson(Config.instance.AuthServerApiUrl, sRequest);
    }
}
