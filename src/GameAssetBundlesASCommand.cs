/*
 * Builds the auth-server "GameAssetBundles" request with only the base body and hands the reply to
 * GameAssetBundlesASResponse.
 */
using LitJson;


public class GameAssetBundlesASCommand : AuthServerCommand
{
    public GameAssetBundlesASCommand()
        : base("GameAssetBundles")
    {

    }

    protected override AuthServerResponse CreateResponse()
    {
        return new GameAssetBundlesASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        return content;
    }
}
