/*
 * Builds the "HealthCheckServer" request. MakeRequestContent adds the integer serverId to the base
 * content under the key "serverId", and CreateResponse pairs the command with a
 * HealthCheckServerNAResponse.
 */
using LitJson;

public class HealthCheckServerNACommand : NativeApiCommand
{
    #region Init
    /// <summary>
    /// Defaults to 0 when serverId is never set, and is written to the content as a JSON number,
    /// not a string.
    /// </summary>
    private int m_nServerId;
    #endregion
    
    public HealthCheckServerNACommand() : base("HealthCheckServer")
    {}

    public int serverId
    {
        get{return m_nServerId;}
        set{m_nServerId = value;}
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new HealthCheckServerNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData joRequestContent = base.MakeRequestContent();

        joRequestContent["serverId"] = m_nServerId;

        return joRequestContent;
    }
}
