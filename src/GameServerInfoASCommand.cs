/*
 * Builds the auth-server "GameServerInfo" request for one game server id and hands the reply to
 * GameServerInfoASResponse.
 */
using LitJson;

class GameServerInfoASCommand : AuthServerCommand
{
    /// <summary>
    /// Defaults to 0 when gameServerid is never set, and the value is sent as it is.
    /// </summary>
    private int m_nGameServerId;

    public GameServerInfoASCommand()
        : base("GameServerInfo")
    {

    }

    public int gameServerid
    {
        get { return m_nGameServerId; }
        set { m_nGameServerId = value; }
    }

    protected override AuthServerResponse CreateResponse()
    {
        return new GameServerInfoASResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["gameServerId"] = m_nGameServerId;
        return content;
    }
}
