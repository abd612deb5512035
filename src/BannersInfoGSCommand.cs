/*
 * Builds the game-server "Banners" request by adding the chosen language id to the base request
 * body, and pairs it with BannersInfoGSResponse to parse the reply.
 */
using LitJson;

public class BannersInfoGSCommand : GameServerCommand
{
    public BannersInfoGSCommand()
        : base("Banners")
    {
    }

    public int LanguageId { get; set; }

    protected override GameServerResponse CreateResponse()
    {
        return new BannersInfoGSResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["languageId"] = LanguageId;
        return content;
    }
}
