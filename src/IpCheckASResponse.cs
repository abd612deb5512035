/*
 * Reads the "enabled" flag from an IpCheck reply without checking any result code first.
 */
using LitJson;


public class IpCheckASResponse : AuthServerResponse
{
    private bool m_bEnabled;


    public IpCheckASResponse()
    {

    }

    public bool Enabled
    {
        get { return m_bEnabled; }
    }

    protected override void HandleBody()
    {

        base.HandleBody();
        m_bEnabled = LitJsonUtil.GetBooleanProperty(m_joContent, "enabled");
    }
}
