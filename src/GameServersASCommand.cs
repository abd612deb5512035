/*
 * Builds the auth-server "GameServers" request with only the base body and hands the reply to
 * GameServersASResponse.
 */
using LitJson;

public class GameServersASCommand : AuthServerCommand
{
    public GameServersASCommand()
        : base("GameServers")
    {

    }

    protected override AuthServerResponse CreateResponse()
    {
        return new GameServersASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        return content;
    }
}
