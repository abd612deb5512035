/*
 * Parses the reply to a login call. After base handling, it copies "calraroUserId" and
 * "calraroPrivateKey" from the content into read-only properties, and it exposes result code 101
 * as kResult_Canceled.
 */
using LitJson;

public class LoginWithCalraroNAResponse : NativeApiResponse
{
    #region Result
    public const int kResult_Canceled = 101;
    #endregion

    #region Init
    private string m_sCalraroUserId;
	private string m_sCalraroPrivateKey;
    #endregion
    
    public LoginWithCalraroNAResponse()
    {}

    public string calraroUserId
	{
		get
		{
            return m_sCalraroUserId;
        }
	}

    public string calraroPrivateKey
	{
		get
		{
            return m_sCalraroPrivateKey;
        }
	}

    protected override void HandleBody()
    {
        base.HandleBody();

        // Unlike the Facebook and Google login responses, both values are read without first
        // checking "result".
        m_sCalraroUserId = LitJsonUtil.GetStringProperty(m_joContent, "calraroUserId");
		m_sCalraroPrivateKey = LitJsonUtil.GetStringProperty(m_joContent, "calraroPrivateKey");
	}

}
