/*
 * Reads the caller's IP address and country code from an IpInfo reply, with no result check.
 */
using LitJson;


public class IpInfoASResponse : AuthServerResponse
{
    /// <summary>
    /// Both start as empty strings, so the getters return an empty string rather than null before
    /// HandleBody runs.
    /// </summary>
    private string m_sIpAddress = string.Empty;
    private string m_sCountryCode = string.Empty;


    public IpInfoASResponse()
    {

    }

    public string IpAddress
    {
        get { return m_sIpAddress; }
    }

    public string CountryCode
    {
        get { return m_sCountryCode; }
    }

    protected override void HandleBody()
    {

        base.HandleBody();
        m_sIpAddress = LitJsonUtil.GetStringProperty(m_joContent, "ipAddress");
        m_sCountryCode = LitJsonUtil.GetStringProperty(m_joContent, "countryCode");
    }
}
