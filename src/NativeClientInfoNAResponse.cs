/*
 * After base handling, reads "versionName" as a string and "buildNo" as an integer from the
 * response content. It exposes them as the read-only properties VersionName and BuildNo.
 */
using LitJson;

public class NativeClientInfoNAResponse : NativeApiResponse
{
    #region Init
    private string m_sVersionName;
    private int m_nBuildNo;
    #endregion
    
    public NativeClientInfoNAResponse()
    {}

    public string VersionName
    {
        get{return m_sVersionName;}
    }
    public int BuildNo
    {
        get{return m_nBuildNo;}
    }

    protected override void HandleBody()
    {
        base.HandleBody();

        m_sVersionName = LitJsonUtil.GetStringProperty(m_joContent, "versionName");
        m_nBuildNo = LitJsonUtil.GetIntProperty(m_joContent, "buildNo");
        
    }

}
