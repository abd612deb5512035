/*
 * Builds the auth-server "ServiceRelocationEmailChange" request with the same three fields and
 * body keys as the relocation application: user access token, email address and language id. The
 * reply goes to ServiceRelocationEmailChangeASResponse.
 */
using LitJson;


public class ServiceRelocationEmailChangeASCommand : AuthServerCommand
{
    private string m_sEmailAddress;
    private string m_sUserAccessToken;
    private int m_languageId;

    public ServiceRelocationEmailChangeASCommand()
        : base("ServiceRelocationEmailChange")
    {
    }

    public string emailAddress
    {
        get { return m_sEmailAddress; }
        set { m_sEmailAddress = value; }
    }

    public string userAccessToken
    {
        get { return m_sUserAccessToken; }
        set { m_sUserAccessToken = value; }
    }

    public int languageId
    {
        get { return m_languageId; }
        set { m_languageId = value; }
    }

    protected override AuthServerResponse CreateResponse()
    {
        return new ServiceRelocationEmailChangeASResponse();
    }

    /// <summary>
    /// Copies the fields into the base body as they stand, with no check that they were set. The
    /// language id is 0 when it was never assigned.
    /// </summary>
    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["userAccessToken"] = m_sUserAccessToken;
        content["emailAddress"] = m_sEmailAddress;
        content["languageId"] = m_languageId;
        return content;
    }
}
