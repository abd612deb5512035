/*
 * Builds the auth-server "ServiceRelocationApplication" request, sending the user access token, an
 * email address and a language id, and hands the reply to ServiceRelocationApplicationASResponse.
 */
using LitJson;


public class ServiceRelocationApplicationASCommand : AuthServerCommand
{
    /// <summary>
    /// MakeRequestContent copies these three fields exactly as they stand, with no check that they
    /// were set. The language id is 0 when it was never assigned.
    /// </summary>
    private string m_sEmailAddress;
    private string m_sUserAccessToken;
    private int m_languageId;

    public ServiceRelocationApplicationASCommand()
        : base("ServiceRelocationApplication")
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
        return new ServiceRelocationApplicationASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["userAccessToken"] = m_sUserAccessToken;
        content["emailAddress"] = m_sEmailAddress;
        content["languageId"] = m_languageId;
        return content;
    }
}
