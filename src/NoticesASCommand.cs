/*
 * Builds the auth-server "Notices" request with only the base body and hands the reply to
 * NoticesASResponse.
 */
using LitJson;


public class NoticesASCommand : AuthServerCommand
{
    public NoticesASCommand()
        : base("Notices")
    {

    }

    protected override AuthServerResponse CreateResponse()
    {
        return new NoticesASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        return content;
    }
}
