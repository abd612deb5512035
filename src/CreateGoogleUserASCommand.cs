/*
 * Builds the auth server's "CreateGoogleUser" request from the base request content plus
 * googleUserId. CreateResponse supplies a CreateGoogleUserASResponse to read the reply.
 */
using LitJson;

/// <summary>
/// Google 계정으로 사용자 생성(인증서버 "CreateGoogleUser").
/// </summary>
public class CreateGoogleUserASCommand : CreateUserASCommand
{
    public CreateGoogleUserASCommand()
        : base("CreateGoogleUser")
    {
    }

    public string googleUserId { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new CreateGoogleUserASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        // Starts from the base content so the fields shared by every user-creation call stay in
        // the request.
        JsonData content = base.MakeRequestContent();
        content["googleUserId"] = googleUserId;
        return content;
    }
}
