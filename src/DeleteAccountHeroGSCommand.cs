/*
 * Builds the game-server "DeleteAccountHero" request, sending the game access token and the
 * account-hero id to remove, and DeleteAccountHeroGSResponse parses the reply.
 */
using LitJson;


public class DeleteAccountHeroGSCommand : GameServerCommand
{
    public DeleteAccountHeroGSCommand()
        : base("DeleteAccountHero")
    {

    }


    public string GameAccessToken { get; set; }
    public int CharacterAccountId { get; set; }


    protected override GameServerResponse CreateResponse()
    {
        return new DeleteAccountHeroGSResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["accessToken"] = GameAccessToken;
        // Sent under "accountHeroId", the same key CreateAccountHeroGSResponse reads the new
        // hero's id from.
        content["accountHeroId"] = CharacterAccountId;
        return content;
    }
}
