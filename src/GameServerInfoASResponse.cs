/*
 * Parses a GameServerInfo reply. On a zero result it reads the "gameServer" object into a single
 * Server holding its ids, name, API URL, proxy address, maintenance and state values, display
 * order, PK flag, time zone, recommendation fields, open time, user count and hero-creation flag.
 * The argument order must match the Server constructor, and it is the same order
 * GameServersASResponse uses.
 */
using LitJson;

public class GameServerInfoASResponse : AuthServerResponse
{
    public GameServerInfoASResponse()
    {

    }

    /// <summary>
    /// Null unless the result is zero.
    /// </summary>
    public Server ServerInfo { get; private set; }

    protected override void HandleBody()
    {
        base.HandleBody();

        int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");

        if (nResult == 0)
        {
            // Read as a single object, whereas the list reply reads an array, but the field names
            // inside are the same as in each list entry.
            JsonData objGamaServerInfo = LitJsonUtil.GetObjectProperty(m_joContent, "gameServer");

            // The third argument is the constant 0 where GameServersASResponse passes the entry's
            // "groupId", so a server built here always carries group 0.
            Server gameServer = new Server(LitJsonUtil.GetIntProperty(objGamaServerInfo, "virtualGameServerId"),
                                           LitJsonUtil.GetIntProperty(objGamaServerInfo, "gameServerId"),
                                           0,
                                           LitJsonUtil.GetStringProperty(objGamaServerInfo, "name"),
                                           LitJsonUtil.GetStringProperty(objGamaServerInfo, "apiUrl"),
                                           LitJsonUtil.GetStringProperty(objGamaServerInfo, "proxyGameServerIp"),
                                           LitJsonUtil.GetIntProperty(objGamaServerInfo, "proxyGameServerPort"),
                                           LitJsonUtil.GetBooleanProperty(objGamaServerInfo, "isMaintenance"),
                                           LitJsonUtil.GetIntProperty(objGamaServerInfo, "stateCode"),
                                           LitJsonUtil.GetIntProperty(objGamaServerInfo, "displayNo"),
                                           LitJsonUtil.GetBooleanProperty(objGamaServerInfo, "pkEnabled"),
                                           LitJsonUtil.GetStringProperty(objGamaServerInfo, "timeZone"),
                                           LitJsonUtil.GetIntProperty(objGamaServerInfo, "recommendDisplayNo"),
                                           LitJsonUtil.GetBooleanProperty(objGamaServerInfo, "recommendable"),
                                           LitJsonUtil.GetStringProperty(objGamaServerInfo, "openTime"),
                                           LitJsonUtil.GetIntProperty(objGamaServerInfo, "currentUserCount"),
                                           LitJsonUtil.GetBooleanProperty(objGamaServerInfo, "heroCreateEnabled"));

            ServerInfo = gameServer;
        }
    }
}
