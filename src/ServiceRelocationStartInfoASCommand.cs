/*
 * Queries the start-stage relocation state with just the access token added; the reply is a
 * ServiceRelocationStartInfoASResponse holding the email address and the confirmed and completed
 * flags.
 */
using LitJson;

/// <summary>
/// 서비스 이관: 인증서버 "ServiceRelocationStartInfo".
/// </summary>
public class ServiceRelocationStartInfoASCommand : AuthServerCommand
{
    public ServiceRelocationStartInfoASCommand()
        : base("ServiceRelocationStartInfo")
    {
    }

    public string userAccessToken { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationStartInfoASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userAccessToken"] = userAccessToken;
        return content;
    }
}
