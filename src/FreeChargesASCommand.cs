/*
 * Builds the auth-server "FreeCharges" request for the given language id and hands the reply to
 * FreeChargesASResponse.
 */
using LitJson;


public class FreeChargesASCommand : AuthServerCommand
{
    public FreeChargesASCommand()
        : base("FreeCharges")
    {

    }

    public int LanguageId { get; set; }


    protected override AuthServerResponse CreateResponse()
    {
        return new FreeChargesASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["languageId"] = LanguageId;
        return content;
    }
}
