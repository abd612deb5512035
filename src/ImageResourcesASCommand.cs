/*
 * Builds the auth-server "ImageResources" request for the given language id and hands the reply to
 * ImageResourcesASResponse.
 */
using LitJson;


public class ImageResourcesASCommand : AuthServerCommand
{
    public ImageResourcesASCommand()
        : base("ImageResources")
    {

    }

    public int LanguageId { get; set; }


    protected override AuthServerResponse CreateResponse()
    {
        return new ImageResourcesASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["languageId"] = LanguageId;
        return content;
    }
}
