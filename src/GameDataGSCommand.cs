/*
 * Builds the game-server "GameMetaDatas" request with the game access token, and
 * GameDataGSResponse parses the reply.
 */
using LitJson;

public class GameDataGSCommand : GameServerCommand
{
    public GameDataGSCommand()
        : base("GameMetaDatas")
    {

    }

    public string GameAccessToken { get; set; }

    /// <summary>
    /// Not sent in the request body and not set anywhere in this class.
    /// </summary>
    public JsonData GameMetaData { get; set; }

    protected override GameServerResponse CreateResponse()
    {
        return new GameDataGSResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["accessToken"] = GameAccessToken;
        return content;
    }
}
