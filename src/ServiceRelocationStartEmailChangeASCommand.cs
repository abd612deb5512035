/*
 * Sends the auth server the start-stage email change: the base content plus access token, email
 * address and language id, written under the keys userAccessToken, emailAddress and languageId.
 */
using LitJson;

/// <summary>
/// 서비스 이관: 인증서버 "ServiceRelocationStartEmailChange".
/// </summary>
public class ServiceRelocationStartEmailChangeASCommand : AuthServerCommand
{
    public ServiceRelocationStartEmailChangeASCommand()
        : base("ServiceRelocationStartEmailChange")
    {
    }

    public string userAccessToken { get; set; }

    public string emailAddress { get; set; }

    public int languageId { get; set; }

    /// <summary>
    /// Pairs the request with ServiceRelocationStartEmailChangeASResponse, which adds no fields.
    /// </summary>
    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationStartEmailChangeASResponse();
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
