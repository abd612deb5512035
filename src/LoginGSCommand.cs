/*
 * Builds the game-server "GameLogin" request from the user access token and the chosen virtual
 * game server id, and LoginGSResponse parses the reply.
 */
using LitJson;

public class LoginGSCommand : GameServerCommand
{
    public LoginGSCommand()
        : base("GameLogin")
    {

    }

    public string UserAccessToken { get; set; }

    public int VirtualGameServerId { get; set; }

    protected override GameServerResponse CreateResponse()
    {
        return new LoginGSResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userAccessToken"] = UserAccessToken;
        content["virtualGameServerId"] = VirtualGameServerId;
        return content;
    }
}
