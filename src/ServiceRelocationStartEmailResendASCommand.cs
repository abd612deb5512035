/*
 * Asks the auth server to resend the start-stage relocation mail, adding the access token and the
 * language id to the base request content.
 */
using LitJson;

/// <summary>
/// 서비스 이관: 인증서버 "ServiceRelocationStartEmailResend".
/// </summary>
public class ServiceRelocationStartEmailResendASCommand : AuthServerCommand
{
    public ServiceRelocationStartEmailResendASCommand()
        : base("ServiceRelocationStartEmailResend")
    {
    }

    public string userAccessToken { get; set; }

    public int languageId { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationStartEmailResendASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userAccessToken"] = userAccessToken;
        // languageId is written as a JSON number, after the base content is built so the key
        // extends it.
        content["languageId"] = languageId;
        return content;
    }
}
