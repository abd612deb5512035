/*
 * Requests user creation from the auth server under "CreatePublisherUser", extending the
 * CreateUserASCommand request JSON with calraroUserId and calraroPrivateKey and reading the reply
 * as CreateCalraroUserASResponse.
 */
using LitJson;

/// <summary>
/// 퍼블리셔 계정으로 사용자 생성(인증서버 "CreatePublisherUser").
/// </summary>
public class CreateCalraroUserASCommand : CreateUserASCommand
{
    public CreateCalraroUserASCommand()
        : base("CreatePublisherUser")
    {
    }

    public string calraroUserId { get; set; }

    public string calraroPrivateKey { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new CreateCalraroUserASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        // The base content is built first, so these two keys are added on top of it.
        JsonData content = base.MakeRequestContent();
        content["calraroUserId"] = calraroUserId;
        content["calraroPrivateKey"] = calraroPrivateKey;
        return content;
    }
}
