/*
 * Builds the auth-server "IpInfo" request with only the base body, and IpInfoASResponse reads the
 * reply.
 */
using LitJson;


public class IpInfoASCommand : AuthServerCommand
{
    public IpInfoASCommand()
        : base("IpInfo")
    {

    }

    protected override AuthServerResponse CreateResponse()
    {
        return new IpInfoASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        return content;
    }
}
