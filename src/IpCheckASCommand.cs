/*
 * Builds the auth-server "IpCheck" request with only the base body and hands the reply to
 * IpCheckASResponse.
 */
using LitJson;


public class IpCheckASCommand : AuthServerCommand
{
    public IpCheckASCommand()
        : base("IpCheck")
    {

    }

    protected override AuthServerResponse CreateResponse()
    {
        return new IpCheckASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        return content;
    }
}
