/*
 * Native API command named SetUserProperty that carries eleven string properties, such as levels,
 * character and server identifiers, login time and dia. Callers set the properties before use.
 * MakeRequestContent adds one key per property to the base request JSON, and CreateResponse
 * supplies a SetUserPropertyNAResponse for the reply.
 */
using LitJson;

public class SetUserPropertyNACommand : NativeApiCommand
{
	/// <summary>
	/// Every field starts as an empty string, so a property left unset is sent as an empty string
	/// rather than null.
	/// </summary>
	private string m_sUserLevel					= string.Empty;
	private string m_sCharacterAccountId		= string.Empty;
	private string m_sVipLevel					= string.Empty;
	private string m_sCharacterId				= string.Empty;
	private string m_sBattlePower				= string.Empty;
	private string m_sSelectedServerId			= string.Empty;
	private string m_sSelectedServerTimeZone	= string.Empty;
	private string m_sServerRegionName			= string.Empty;
	private string m_sServerGroupName			= string.Empty;
	private string m_sLoginTime					= string.Empty;
	private string m_sDia						= string.Empty;	
	
	public SetUserPropertyNACommand() : base("SetUserProperty")
	{
	}

    public string UserLevel
    {
        get { return m_sUserLevel; }
        set { m_sUserLevel = value; }
    }

	public string CharacterAccountId
	{
		get { return m_sCharacterAccountId; }
		set { m_sCharacterAccountId = value; }
	}

	public string VipLevel
	{
		get { return m_sVipLevel; }
		set { m_sVipLevel = value; }
	}

	public string CharacterId
	{
		get { return m_sCharacterId; }
		set { m_sCharacterId = value; }
	}

	public string BattlePower
	{
		get { return m_sBattlePower; }
		set { m_sBattlePower = value; }
	}

	public string SelectedServerId
	{
		get { return m_sSelectedServerId; }
		set { m_sSelectedServerId = value; }
	}

	public string SelectedServerTimeZone
	{
		get { return m_sSelectedServerTimeZone; }
		set { m_sSelectedServerTimeZone = value; }
	}

	public string ServerRegionName
	{
		get { return m_sServerRegionName; }
		set { m_sServerRegionName = value; }
	}

	public string ServerGroupName
	{
		get { return m_sServerGroupName; }
		set { m_sServerGroupName = value; }
	}

	public string LoginTime
	{
		get { return m_sLoginTime; }
		set { m_sLoginTime = value; }
	}

	public string Dia
	{
		get { return m_sDia; }
		set { m_sDia = value; }
	}

	/// <summary>
	/// Overridden so the reply to this command is handled by SetUserPropertyNAResponse.
	/// </summary>
	protected override NativeApiResponse CreateResponse()
	{
		return new SetUserPropertyNAResponse();
	}
	
	/// <summary>
	/// Starts from the base class's JSON so its shared fields stay in the request, then adds the
	/// camelCase keys. A key the base had already set with the same name would be overwritten here.
	/// </summary>
	protected override JsonData MakeRequestContent()
	{
		JsonData data				= base.MakeRequestContent();
		data["userLevel"]			= m_sUserLevel;
        data["characterAccountId"]	= m_sCharacterAccountId;
		data["vipLevel"]			= m_sVipLevel;
        data["characterId"]			= m_sCharacterId;
        data["battlePower"]			= m_sBattlePower;
        data["selectedServerId"]	= m_sSelectedServerId;
		data["selectedServerTimeZone"]	= m_sSelectedServerTimeZone;
        data["serverRegionName"]	= m_sServerRegionName;
        data["serverGroupName"]		= m_sServerGroupName;
        data["loginTime"]			= m_sLoginTime;
        data["dia"]					= m_sDia;		

		return data;
	}


}
