/*
 * Parses a Facebook login reply into facebookAppId and facebookUserId. After base handling, it
 * reads the content's "result" and copies both ids only when that result is 0.
 */
using LitJson;

public class LoginWithFacebookNAResponse : NativeApiResponse
{
    #region Result
    public const int kResult_Canceled = 101;
    #endregion

    #region Init
    private string m_sFacebookAppId;
	private string m_sFacebookUserId;
    #endregion
    
    public LoginWithFacebookNAResponse()
    {}

    public string facebookAppId
	{
		get
		{
			return m_sFacebookAppId;
		}
	}

    public string facebookUserId
	{
		get
		{
			return m_sFacebookUserId;
		}
	}

    protected override void HandleBody()
    {
        base.HandleBody();

		int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
		// Any other result skips both reads. For example, a result of 101 (kResult_Canceled)
		// leaves both properties null on a fresh instance.
		if(nResult == 0)
		{
			m_sFacebookAppId = LitJsonUtil.GetStringProperty(m_joContent, "facebookAppId");
			m_sFacebookUserId = LitJsonUtil.GetStringProperty(m_joContent, "facebookUserId");
		}

	}

}
