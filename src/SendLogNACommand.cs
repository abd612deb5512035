/*
 * Builds the "SendLog" request. MakeRequestContent adds LogName to the base content under the key
 * "logName", and CreateResponse pairs the command with a SendLogNAResponse.
 */
using LitJson;

public class SendLogNACommand : NativeApiCommand
{
    #region Init
    /// <summary>
    /// Starts as string.Empty, so an unset LogName is sent as an empty string.
    /// </summary>
    private string m_sLogName = string.Empty;
    #endregion
    
    public SendLogNACommand() : base("SendLog")
    {}

    public string LogName
    {
        get{return m_sLogName;}
        set{m_sLogName = value;}
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new SendLogNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData joRequestContent = base.MakeRequestContent();

        joRequestContent["logName"] = m_sLogName;

        return joRequestContent;
    }
}
