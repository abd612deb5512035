/*
 * After base handling, reads the boolean "pushEnabled" from the response content and exposes it
 * through the read-only pushEnabled property.
 */
using LitJson;

public class GetPushNAResponse : NativeApiResponse
{
    #region Init
    private bool m_bPushEnabled;
    #endregion
    
    public GetPushNAResponse()
    {}

    public bool pushEnabled
    {
        get{return m_bPushEnabled;}
    }
    
    protected override void HandleBody()
    {
        base.HandleBody();
        
        m_bPushEnabled = LitJsonUtil.GetBooleanProperty(m_joContent, "pushEnabled");
    }

}
