/*
 * Requests user creation from the auth server under "CreateFacebookUser", extending the
 * CreateUserASCommand request JSON with facebookAppId and facebookUserId and reading the reply as
 * CreateFacebookUserASResponse.
 */
using LitJson;

/// <summary>
/// Facebook 계정으로 사용자 생성(인증서버 "CreateFacebookUser").
/// </summary>
public class CreateFacebookUserASCommand : CreateUserASCommand
{
    public CreateFacebookUserASCommand()
        : base("CreateFacebookUser")
    {
    }

    public string facebookAppId { get; set; }

    public string facebookUserId { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new CreateFacebookUserASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        // The base content is built first, so the app and user IDs are added on top of it.
        JsonData content = base.MakeRequestContent();
        content["facebookAppId"] = facebookAppId;
        content["facebookUserId"] = facebookUserId;
        return content;
    }
}
