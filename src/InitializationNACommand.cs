/*
 * Builds the "Initialization" request. MakeRequestContent adds Language to the base content under
 * the key "language", and CreateResponse pairs the command with an InitializationNAResponse.
 */
using LitJson;

public class InitializationNACommand : NativeApiCommand
{
    #region Init
    /// <summary>
    /// Starts as string.Empty, so an unset Language is sent as an empty string rather than null.
    /// </summary>
    private string m_sLanguage = string.Empty;
    #endregion
    
    public InitializationNACommand() : base("Initialization")
    {}

    public string Language
    {
        get{return m_sLanguage;}
        set{m_sLanguage = value;}
    }
    
    protected override NativeApiResponse CreateResponse()
    {
        return new InitializationNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData joRequestContent = base.MakeRequestContent();

        joRequestContent["language"] = m_sLanguage;

        return joRequestContent;
    }
}
