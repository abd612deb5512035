/*
 * Parses an auth-server login reply into the user type, access token, last virtual game server,
 * user id and secret, relocation flag, the user's game servers and the last server used per group.
 * No result code is checked, so every field is read whatever the reply contains.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;


public class LoginASResponse : AuthServerResponse
{
    private int m_nUserType;
    private string m_sAccessToken;
    private int m_nGameServer;
    private string m_sUserId;
    private string m_sUserSecret;
    private bool m_bServiceRelocated;
    /// <summary>
    /// Virtual game server ids in the order the reply lists them. Duplicates are kept.
    /// </summary>
    private List<int> m_listUserGameServer;
    /// <summary>
    /// Maps a group id to the virtual game server last used in that group.
    /// </summary>
    private Dictionary<int, int> m_dicUserGameServerLasts;


    public LoginASResponse()
    {
        // Both collections exist from construction, so they are empty rather than null if
        // HandleBody never fills them.
        m_listUserGameServer = new List<int>();
        m_dicUserGameServerLasts = new Dictionary<int, int>();
    }

    public int userType
    {
        get { return m_nUserType; }
    }

    public string accessToken
    {
        get { return m_sAccessToken; }
    }

    /// <summary>
    /// Backed by "lastVirtualGameServerId", so it holds a virtual server id, not a game server id.
    /// </summary>
    public int lastVirtualGameServer
    {
        get { return m_nGameServer; }
    }

    public string userId
    {
        get { return m_sUserId; }
    }

    public string userSecret
    {
        get { return m_sUserSecret; }
    }

    public bool serviceRelocated
    {
        get { return m_bServiceRelocated; }
    }

    public List<int> UserGameServerList
    {
        get { return m_listUserGameServer; }
    }

    public Dictionary<int, int> UserGameServerLasts
    {
        get { return m_dicUserGameServerLasts; }
    }

    protected override void HandleBody()
    {
        base.HandleBody();

        m_nUserType = LitJsonUtil.GetIntProperty(m_joContent, "userType");
        m_sAccessToken = LitJsonUtil.GetStringProperty(m_joContent, "accessToken");
        m_nGameServer = LitJsonUtil.GetIntProperty(m_joContent, "lastVirtualGameServerId");
        m_sUserId = LitJsonUtil.GetStringProperty(m_joContent, "userId");
        m_sUserSecret = LitJsonUtil.GetStringProperty(m_joContent, "userSecret");
        m_bServiceRelocated = LitJsonUtil.GetBooleanProperty(m_joContent, "serviceRelocated");

        JsonData objUserGameServers = LitJsonUtil.GetArrayProperty(m_joContent, "userGameServers");

        foreach (JsonData joUserGameServer in objUserGameServers.Cast<JsonData>())
        {
            m_listUserGameServer.Add(LitJsonUtil.GetIntProperty(joUserGameServer, "virtualGameServerId"));
        }

        JsonData objUserGameServerLasts = LitJsonUtil.GetArrayProperty(m_joContent, "userGameServerLasts");

        foreach (JsonData joUserGameServerLasts in objUserGameServerLasts.Cast<JsonData>())
        {
            // Written through the indexer, so a repeated groupId overwrites the earlier entry. For
            // example, entries 5→11 and then 5→14 leave group 5 mapped to 14.
            m_dicUserGameServerLasts[LitJsonUtil.GetIntProperty(joUserGameServerLasts, "groupId")] = LitJsonUtil.GetIntProperty(joUserGameServerLasts, "virtualGameServerId");
        }
    }
}
