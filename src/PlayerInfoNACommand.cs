/*
 * Builds the "PlayerInfo" request from eight write-only string properties. MakeRequestContent
 * copies each one into the base content under an all-lowercase key, such as "playerid" or
 * "userdata", and CreateResponse pairs the command with a PlayerInfoNAResponse.
 */
using LitJson;

public class PlayerInfoNACommand : NativeApiCommand
{
    #region Init
    /// <summary>
    /// None of these fields has an initializer, so any property left unset is passed to the content
    /// as null. Values such as level, exp and dia are carried as strings, not numbers.
    /// </summary>
    private string m_sPlayerId;
    private string m_sName;
    private string m_sServerId;
    private string m_sLevel;
    private string m_sExp;
    private string m_sVip;
    private string m_sDia;
    private string m_sUserData;
    #endregion
    
    public PlayerInfoNACommand() : base("PlayerInfo")
    {}

    public string playerId
    {
        set{m_sPlayerId = value;}
    }

    public string name
    {
        set{m_sName = value;}
    }

    public string serverId
    {
        set{m_sServerId = value;}
    }

    public string level
    {
        set{m_sLevel = value;}
    }

    public string exp
    {
        set{m_sExp = value;}
    }

    public string vip
    {
        set{m_sVip = value;}
    }

    public string dia
    {
        set{m_sDia = value;}
    }

    public string userData
    {
        set{m_sUserData = value;}
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new PlayerInfoNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData joRequestContent = base.MakeRequestContent();

        // Keys here are all lowercase, for example "serverid" rather than the "serverId" used by
        // HealthCheckServer, so changing their case changes the keys the receiving side gets.
        joRequestContent["playerid"] = m_sPlayerId;

        joRequestContent["name"] = m_sName;

        joRequestContent["serverid"] = m_sServerId;

        joRequestContent["level"] = m_sLevel;

        joRequestContent["exp"] = m_sExp;

        joRequestContent["vip"] = m_sVip;

        joRequestContent["dia"] = m_sDia;
		
		joRequestContent["userdata"] = m_sUserData;

        return joRequestContent;
    }
}
