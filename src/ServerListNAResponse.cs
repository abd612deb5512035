/*
 * After base handling, reads "serverList" from the response content as a single string and exposes
 * it through the read-only serverList property.
 */
using LitJson;

public class ServerListNAResponse : NativeApiResponse
{
    #region Init
    private string m_sServerList;
    #endregion
    
    public ServerListNAResponse()
    {}

    public string serverList
	{
		get
		{
			return m_sServerList;
		}
	}
    
    protected override void HandleBody()
    {
        base.HandleBody();
        
        m_sServerList = LitJsonUtil.GetStringProperty(m_joContent, "serverList");
    }

}
