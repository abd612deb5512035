/*
 * Builds the game-server "CreateAccountHero" request, sending the game access token with the
 * chosen hero, face and name, and parses the reply with CreateAccountHeroGSResponse.
 */
using LitJson;


public class CreateAccountHeroGSCommand : GameServerCommand
{
    public CreateAccountHeroGSCommand()
        : base("CreateAccountHero")
    {

    }

    public string GameAccessToken { get; set; }

    public int CharacterId { get; set; }
    public int FaceId { get; set; }
    public string Name { get; set; }

    protected override GameServerResponse CreateResponse()
    {
        return new CreateAccountHeroGSResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["accessToken"] = GameAccessToken;
        // CharacterId goes out under the key "heroId", and the response reads the same value back
        // from "heroId".
        content["heroId"] = CharacterId;
        content["faceId"] = FaceId;
        content["name"] = Name;
        return content;
    }
}
