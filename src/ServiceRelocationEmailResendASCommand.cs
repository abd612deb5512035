/*
 * Builds the auth server request that resends the service relocation mail: the base content plus
 * the access token and language id, answered by ServiceRelocationEmailResendASResponse.
 */
using LitJson;

/// <summary>
/// 서비스 이관: 인증서버 "ServiceRelocationEmailResend".
/// </summary>
public class ServiceRelocationEmailResendASCommand : AuthServerCommand
{
    public ServiceRelocationEmailResendASCommand()
        : base("ServiceRelocationEmailResend")
    {
    }

    public string userAccessToken { get; set; }

    public int languageId { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationEmailResendASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userAccessToken"] = userAccessToken;
        // languageId goes out as a JSON number, the token as a string.
        content["languageId"] = languageId;
        return content;
    }
}
