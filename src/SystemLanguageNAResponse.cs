/*
 * After base handling, reads two strings from the response content: "SystemLanguage", with a
 * capitalised key, and "values". They are exposed as SystemLanguage and Values.
 */
using LitJson;

public class SystemLanguageNAResponse : NativeApiResponse
{
    #region Init
    private string m_sSystemLanguage;
	private string m_sValues;
	#endregion
    
    public SystemLanguageNAResponse()
    {}

    /// <summary>
    /// This property has a setter, but HandleBody overwrites any value assigned before the body is
    /// handled.
    /// </summary>
    public string SystemLanguage
    {
        get{return m_sSystemLanguage;}
        set{m_sSystemLanguage = value;}
    }

	public string Values
	{
		get{return m_sValues;}
	}

    protected override void HandleBody()
    {
        base.HandleBody();

        m_sSystemLanguage = LitJsonUtil.GetStringProperty(m_joContent, "SystemLanguage");
		m_sValues = LitJsonUtil.GetStringProperty(m_joContent, "values");

	}

}
