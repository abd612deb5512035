/// <summary>
/// Describes one game server entry as the client sees it, including its proxy address, maintenance
/// flag, numeric state code and display or recommendation settings. State turns the maintenance
/// flag and the state code into localized text from Config.instance.Dic. Update refreshes every
/// field from another Server object, but only when both share the same VirtualGameServerId.
/// </summary>
public class Server
{
    /// <summary>
    /// Several parameters map to properties with different names: serverId goes to GameServerId,
    /// url to ApiUrl, gameServerIp to ProxyServerIp and port to ProxyServerPort.
    /// </summary>
    public Server(int nVirtualGameServerId, int serverId, int groupId, string name, string url, string gameServerIp
        , int port, bool bIsMaintenance, int nStateCode, int nDisplayNo, bool bPkEnabled, string sTimeZone, int nRecommendDisplayNo
        , bool bRecommendable, string sOpenTime, int sCurrentUserCount, bool bHeroCreateEnabled)
    {
        VirtualGameServerId = nVirtualGameServerId;
        GameServerId = serverId;
        GroupId = groupId;
        ServerName = name;
        ApiUrl = url;
        ProxyServerIp = gameServerIp;
        ProxyServerPort = port;
        IsMaintenance = bIsMaintenance;

        StateCode = nStateCode;
        DisplayNo = nDisplayNo;
        PKEnabled = bPkEnabled;
        TimeZone = sTimeZone;
        RecommendDisplayNo = nRecommendDisplayNo;
        Recommendable = bRecommendable;
        OpenTime = sOpenTime;
        CurrentUserCount = sCurrentUserCount;
        HeroCreateEnabled = bHeroCreateEnabled;
    }

    public int GameServerId { get; private set; }
    public int VirtualGameServerId { get; private set; }
    public int GroupId { get; private set; }
    public string ServerName { get; private set; }
    public string ApiUrl { get; private set; }
    /// <summary>
    /// Fields from here down have public setters, while the identity fields above can change only
    /// in the constructor or in Update.
    /// </summary>
    public string ProxyServerIp { get; set; }
    public int ProxyServerPort { get; set; }
    public bool IsMaintenance { get; set; }

    public int StateCode { get; set; }
    public int DisplayNo { get; set; }
    public bool PKEnabled { get; set; }
    public string TimeZone { get; set; }
    public int RecommendDisplayNo { get; set; }
    public bool Recommendable { get; set; }
    public string OpenTime { get; set; }
    public int CurrentUserCount { get; set; }
    public bool HeroCreateEnabled { get; set; }

    /// <summary>
    /// Maintenance takes precedence over StateCode. For example, with IsMaintenance true and
    /// StateCode 2, the text for A01_TXT_021 is returned. Codes 1 to 4 each map to one key, and any
    /// other code returns an empty string.
    /// </summary>
    public string State
    {
        get
        {
            string stateString = string.Empty;
            if (IsMaintenance)
            {
                stateString = Config.instance.Dic["A01_TXT_021"];
            }
            else
            {
                switch (StateCode)
                {
                    case 1:
                        stateString = Config.instance.Dic["A01_TXT_017"];
                        break;
                    case 2:
                        stateString = Config.instance.Dic["A01_TXT_018"];
                        break;
                    case 3:
                        stateString = Config.instance.Dic["A01_TXT_019"];
                        break;
                    case 4:
                        stateString = Config.instance.Dic["A01_TXT_053"];
                        break;
                }
            }

            return stateString;
        }
    }

    /// <summary>
    /// Copies all values, including the privately set ones, and does nothing when the ids differ,
    /// so a list of servers can be refreshed entry by entry.
    /// </summary>
    public void Update(Server server)
    {
        if (VirtualGameServerId == server.VirtualGameServerId)
        {
            VirtualGameServerId = server.VirtualGameServerId;
            GameServerId = server.GameServerId;
            GroupId = server.GroupId;
            ServerName = server.ServerName;
            ApiUrl = server.ApiUrl;
            ProxyServerIp = server.ProxyServerIp;
            ProxyServerPort = server.ProxyServerPort;
            IsMaintenance = server.IsMaintenance;
            StateCode = server.StateCode;
            DisplayNo = server.DisplayNo;
            PKEnabled = server.PKEnabled;
            TimeZone = server.TimeZone;
            RecommendDisplayNo = server.RecommendDisplayNo;
            Recommendable = server.Recommendable;
            OpenTime = server.OpenTime;
            CurrentUserCount = server.CurrentUserCount;
            HeroCreateEnabled = server.HeroCreateEnabled;
        }
    }
}
