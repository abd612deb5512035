/*
 * Builds the auth-server "ClientTextMetaDatas" request for localized client texts, sending the
 * language id and handing the reply to ClientTextsASResponse.
 */
using LitJson;

public class ClientTextsASCommand : AuthServerCommand
{
    /// <summary>
    /// Starts at -1, and that value is sent as it is when languageId is never set.
    /// </summary>
    private int m_nLanguageId = -1;

    public ClientTextsASCommand()
        : base("ClientTextMetaDatas")
    {

    }

    public int languageId
    {
        get { return m_nLanguageId; }
        set { m_nLanguageId = value; }
    }

    protected override AuthServerResponse CreateResponse()
    {
        return new ClientTextsASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        var content = base.MakeRequestContent();
        content["languageId"] = m_nLanguageId;
        return content;
    }
}
