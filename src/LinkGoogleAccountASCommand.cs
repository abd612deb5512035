/*
 * Builds the auth server "LinkGoogleAccount" request. It adds the Google user id and the user
 * access token to the base command's common content, and has the base parse the reply into a
 * LinkGoogleAccountASResponse.
 */
using LitJson;

/// <summary>
/// 현재 사용자(userAccessToken)에 Google 계정 연결(인증서버 "LinkGoogleAccount").
/// </summary>
public class LinkGoogleAccountASCommand : AuthServerCommand
{
    public LinkGoogleAccountASCommand()
        : base("LinkGoogleAccount")
    {
    }

    public string googleUserId { get; set; }

    public string userAccessToken { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new LinkGoogleAccountASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        // The base content comes first so its shared fields are kept alongside the two added keys.
        JsonData content = base.MakeRequestContent();
        content["googleUserId"] = googleUserId;
        content["userAccessToken"] = userAccessToken;
        return content;
    }
}
