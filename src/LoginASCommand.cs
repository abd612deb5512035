/*
 * Builds the auth server "Login" request from userId, userSecret, languageId and timeZone on top
 * of the base content. The base parses the reply into a LoginASResponse.
 */
using LitJson;

/// <summary>
/// 인증서버 로그인("Login"): userId/userSecret으로 액세스 토큰과 사용자의 게임서버 목록을 받는다.
/// </summary>
public class LoginASCommand : AuthServerCommand
{
    public LoginASCommand()
        : base("Login")
    {
    }

    public string userId { get; set; }

    public string userSecret { get; set; }

    public int languageId { get; set; }

    public string timeZone { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new LoginASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userId"] = userId;
        content["userSecret"] = userSecret;
        // languageId is written as a JSON number, while the other three fields are written as
        // strings.
        content["languageId"] = languageId;
        content["timeZone"] = timeZone;
        return content;
    }
}
