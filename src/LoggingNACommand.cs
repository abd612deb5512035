/*
 * Builds the "Logging" request. MakeRequestContent adds the content string to the base content
 * under the key "content", and CreateResponse pairs the command with a LoggingNAResponse.
 */
using LitJson;

public class LoggingNACommand : NativeApiCommand
{
    #region Init
    /// <summary>
    /// Starts as string.Empty, so an unset content is sent as an empty string.
    /// </summary>
    private string m_sContent = string.Empty;
    #endregion
    
    public LoggingNACommand() : base("Logging")
    {}

    public string content
    {
        get{return m_sContent;}
        set{m_sContent = value;}
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new LoggingNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData joRequestContent = base.MakeRequestContent();

        joRequestContent["content"] = m_sContent;

        return joRequestContent;
    }
}
