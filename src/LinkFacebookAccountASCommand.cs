/*
 * Builds the auth server "LinkFacebookAccount" request. The base command supplies the common JSON
 * content, and this class adds the Facebook app id, the Facebook user id and the user access
 * token. CreateResponse hands the base a LinkFacebookAccountASResponse to fill.
 */
using LitJson;

/// <summary>
/// 현재 사용자(userAccessToken)에 Facebook 계정 연결(인증서버 "LinkFacebookAccount").
/// </summary>
public class LinkFacebookAccountASCommand : AuthServerCommand
{
    public LinkFacebookAccountASCommand()
        : base("LinkFacebookAccount")
    {
    }

    public string facebookAppId { get; set; }

    public string facebookUserId { get; set; }

    public string userAccessToken { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new LinkFacebookAccountASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        // Starts from the base content so that the common fields stay and the three keys are added
        // next to them.
        JsonData content = base.MakeRequestContent();
        content["facebookAppId"] = facebookAppId;
        content["facebookUserId"] = facebookUserId;
        content["userAccessToken"] = userAccessToken;
        return content;
    }
}
