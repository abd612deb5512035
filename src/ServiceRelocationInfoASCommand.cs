/*
 * Asks the auth server for service relocation info with only the user's access token added to the
 * base content; CreateResponse pairs it with ServiceRelocationInfoASResponse, which reads the
 * reply.
 */
using LitJson;

/// <summary>
/// 서비스 이관: 인증서버 "ServiceRelocationInfo".
/// </summary>
public class ServiceRelocationInfoASCommand : AuthServerCommand
{
    public ServiceRelocationInfoASCommand()
        : base("ServiceRelocationInfo")
    {
    }

    public string userAccessToken { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationInfoASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userAccessToken"] = userAccessToken;
        return content;
    }
}
