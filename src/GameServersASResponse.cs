/*
 * Parses the full server directory from a GameServers reply into three lists: regions, groups and
 * servers. On a zero result each JSON array is walked in order, and every entry becomes one object
 * appended in the order received; on any other result the lists stay empty. Groups carry a
 * regionId and servers a groupId, but these ids are stored as given and are never matched against
 * the parsed regions or groups. Code joining them must therefore handle an id that matches
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class GameServersASResponse : AuthServerResponse
{

    /// <summary>
    /// The lists are created here so the properties hold lists even when the reply failed or
    /// HandleBody never runs.
    /// </summary>
    public GameServersASResponse()
    {
        ServerList = new List<Server>();
        ServerGroupList = new List<GameServerGroup>();
        ServerRegionList = new List<GameServerRegion>();
    }

    public List<GameServerRegion> ServerRegionList { get; private set; }

    public List<Server> ServerList { get; private set; }

    public List<GameServerGroup> ServerGroupList { get; private set; }

    protected override void HandleBody()
    {

        base.HandleBody();

        int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");

        if (nResult == 0)
        {
            // The region and group arrays are fetched before any parsing, and the server array
            // only after the groups are built. Nothing in this method reads one list while filling
            // another, so the order of the three loops does not change the result.
            JsonData objGameServerRegionsInfo = LitJsonUtil.GetArrayProperty(m_joContent, "gameServerRegions");
            JsonData objGameServerGroupsInfo = LitJsonUtil.GetArrayProperty(m_joContent, "gameServerGroups");

            foreach (JsonData joGameServerRegion in objGameServerRegionsInfo.Cast<JsonData>())
            {
                // Each region is just an id and a name. A regionId that appears twice in the reply
                // gives two separate entries.
                GameServerRegion gameServerRegion = new GameServerRegion(LitJsonUtil.GetIntProperty(joGameServerRegion, "regionId"),
                                                                                 LitJsonUtil.GetStringProperty(joGameServerRegion, "name"));

                ServerRegionList.Add(gameServerRegion);
            }

            foreach (JsonData joGameSevrverGroup in objGameServerGroupsInfo.Cast<JsonData>())
            {
                // The argument order must match GameServerGroup's constructor: group id, name,
                // region id, service code, auto-recommend flag, recommend condition type,
                // access-restriction flag and access-allowed flag.
                GameServerGroup gameServerGroup = new GameServerGroup(LitJsonUtil.GetIntProperty(joGameSevrverGroup, "groupId"),
                                                                      LitJsonUtil.GetStringProperty(joGameSevrverGroup, "name"),
                                                                      LitJsonUtil.GetIntProperty(joGameSevrverGroup, "regionId"),
                                                                      LitJsonUtil.GetIntProperty(joGameSevrverGroup, "serviceCode"),
                                                                      LitJsonUtil.GetBooleanProperty(joGameSevrverGroup, "recommendServerAuto"),
                                                                      LitJsonUtil.GetIntProperty(joGameSevrverGroup, "recommendServerConditionType"),
                                                                      LitJsonUtil.GetBooleanProperty(joGameSevrverGroup, "isAccessRestriction"),
                                                                      LitJsonUtil.GetBooleanProperty(joGameSevrverGroup, "accessAllowed"));
                ServerGroupList.Add(gameServerGroup);
            }

            JsonData objGameSeverInfo = LitJsonUtil.GetArrayProperty(m_joContent, "gameServers");

            foreach (JsonData joGameServer in objGameSeverInfo.Cast<JsonData>())
            {
                // Same argument order as in GameServerInfoASResponse, except that the third
                // argument here is the entry's "groupId" instead of 0.
                Server gameServer = new Server(LitJsonUtil.GetIntProperty(joGameServer, "virtualGameServerId"),
                                               LitJsonUtil.GetIntProperty(joGameServer, "gameServerId"),
                                               LitJsonUtil.GetIntProperty(joGameServer, "groupId"),
                                               LitJsonUtil.GetStringProperty(joGameServer, "name"),
                                               LitJsonUtil.GetStringProperty(joGameServer, "apiUrl"),
                                               LitJsonUtil.GetStringProperty(joGameServer, "proxyGameServerIp"),
                                               LitJsonUtil.GetIntProperty(joGameServer, "proxyGameServerPort"),
                                               LitJsonUtil.GetBooleanProperty(joGameServer, "isMaintenance"),
                                               LitJsonUtil.GetIntProperty(joGameServer, "stateCode"),
                                               LitJsonUtil.GetIntProperty(joGameServer, "displayNo"),
                                               LitJsonUtil.GetBooleanProperty(joGameServer, "pkEnabled"),
                                               LitJsonUtil.GetStringProperty(joGameServer, "timeZone"),
                                               LitJsonUtil.GetIntProperty(joGameServer, "recommendDisplayNo"),
                                               LitJsonUtil.GetBooleanProperty(joGameServer, "recommendable"),
                                               LitJsonUtil.GetStringProperty(joGameServer, "openTime"),
                                               LitJsonUtil.GetIntProperty(joGameServer, "currentUserCount"),
                                               LitJsonUtil.GetBooleanProperty(joGameServer, "heroCreateEnabled"));

                ServerList.Add(gameServer);
            }
        }
    }
}
