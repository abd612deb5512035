/*
 * Builds the auth-server "ServiceRelocationCompletion" request carrying only the user access
 * token, with ServiceRelocationCompletionASResponse parsing the reply.
 */
using LitJson;

public class ServiceRelocationCompletionASCommand : AuthServerCommand
{
    private string m_sUserAccessToken;

    public ServiceRelocationCompletionASCommand()
        : base("ServiceRelocationCompletion")
    {

    }

    public string userAccessToken
    {
        get { return m_sUserAccessToken; }
        set { m_sUserAccessToken = value; }
    }

    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationCompletionASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        // Sent under the same "userAccessToken" key that the relocation application and
        // email-change requests use.
        content["userAccessToken"] = m_sUserAccessToken;
        return content;
    }
}
