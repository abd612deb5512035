/*
 * Builds the "SendTracking" request. MakeRequestContent copies LocationId, token and Value into
 * the base content under "locationId", "token" and "value", and CreateResponse pairs the command
 * with a SendTrackingNAResponse.
 */
using LitJson;

public class SendTrackingNACommand : NativeApiCommand
{
    #region Init
    /// <summary>
    /// These fields have no initializer, unlike the FyberInit or SendLog commands, so any property
    /// left unset is written to the content as null rather than as an empty string.
    /// </summary>
    private string m_sLocationId;
    private string m_sToken;
    private string m_sValue;
    #endregion
    
    public SendTrackingNACommand() : base("SendTracking")
    {}

    public string LocationId
    {
        get{return m_sLocationId;}
        set{m_sLocationId = value;}
    }

    public string token
	{
		get{return m_sToken;}
		set{m_sToken = value;}
	}

	public string Value
    {
        get{return m_sValue;}
        set{m_sValue = value;}
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new SendTrackingNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData joRequestContent = base.MakeRequestContent();

        joRequestContent["locationId"] = m_sLocationId;

		joRequestContent["token"] = m_sToken;

        joRequestContent["value"] = m_sValue;

        return joRequestContent;
    }
}
