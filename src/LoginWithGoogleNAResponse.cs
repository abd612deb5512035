/*
 * Parses a Google login reply. After base handling, "googleUserId" is copied into the read-only
 * googleUserId property only when the content's "result" is 0.
 */
using LitJson;

public class LoginWithGoogleNAResponse : NativeApiResponse
{
    #region Result
    public const int kResult_Canceled = 101;
    #endregion

    #region Init
    private string m_sGoogleUserId;
    #endregion
    
    public LoginWithGoogleNAResponse()
    {}

    public string googleUserId
	{
		get
		{
			return m_sGoogleUserId;
		}
	}

    protected override void HandleBody()
    {
        base.HandleBody();

		int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
		// A non-zero result, such as 101 (kResult_Canceled), skips the read, so googleUserId stays
		// null on a fresh instance.
		if(nResult == 0)
		{
			m_sGoogleUserId = LitJsonUtil.GetStringProperty(m_joContent, "googleUserId");
		}

	}

}
