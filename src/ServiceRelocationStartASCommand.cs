/*
 * Starts service relocation on the auth server: the request carries the base content plus the
 * access token, the email address and the language id, and its reply is a
 * ServiceRelocationStartASResponse with no fields of its own.
 */
using LitJson;

/// <summary>
/// 서비스 이관: 인증서버 "ServiceRelocationStart".
/// </summary>
public class ServiceRelocationStartASCommand : AuthServerCommand
{
    public ServiceRelocationStartASCommand()
        : base("ServiceRelocationStart")
    {
    }

    public string userAccessToken { get; set; }

    public string emailAddress { get; set; }

    public int languageId { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationStartASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userAccessToken"] = userAccessToken;
        content["emailAddress"] = emailAddress;
        content["languageId"] = languageId;
        return content;
    }
}
