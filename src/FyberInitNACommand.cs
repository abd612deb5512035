/*
 * Builds the "FyberInit" native API request. Callers set Uid and WithSecurityToken before the
 * request is built. MakeRequestContent adds both values to the base content under "uid" and
 * "withSecurityToken", and CreateResponse pairs the command with a FyberInitNAResponse.
 */
using LitJson;

public class FyberInitNACommand : NativeApiCommand
{
    #region Init
    /// <summary>
    /// Both fields start as string.Empty, so a property that is never set is sent as an empty
    /// string rather than null.
    /// </summary>
    private string m_sUid = string.Empty;
	private string m_sWithSecurityToken = string.Empty;
    #endregion
    
    public FyberInitNACommand() : base("FyberInit")
    {}

    public string Uid
    {
        get{return m_sUid;}
        set{m_sUid = value;}
    }

    public string WithSecurityToken
    {
        get{return m_sWithSecurityToken;}
        set{m_sWithSecurityToken = value;}
    }
	
	protected override NativeApiResponse CreateResponse()
    {
        return new FyberInitNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData joRequestContent = base.MakeRequestContent();

        joRequestContent["uid"] = m_sUid;
        
        joRequestContent["withSecurityToken"] = m_sWithSecurityToken;

        return joRequestContent;
    }
}
