/*
 * Handles a guild dungeon exit pushed by the server. It logs the event code, decodes the body and
 * asks the static GuildDungeonController.Inst to load the scene for the body's continentId.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using ClientCommon.ServerEventBody;

public class GuildDungeonExitEventHandler : PhotonEventHandler
{
    public GuildDungeonExitEventHandler(GuildDungeonController controller)
        : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get { return base.SubCode; }
    }

    public override void OnHandleEvent(EventData eventData)
	{
        UnityEngine.Debug.Log("GuildDungeonExitEventHandler :: " + eventData.Code);
        GuildDungeonController controller = base.Controller as GuildDungeonController;
        if (controller != null)
        {
            SEBGuildDungeonExitEventBody body =
                Body.DeserializeRaw<SEBGuildDungeonExitEventBody>(
                    (byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The call goes through the static Inst rather than the local controller and passes no
            // hp. HandleGuildDungeonExit therefore gets its default of -1 and keeps the
            // character's current hp.
            if(GuildDungeonController.Inst != null)
            {
                GuildDungeonController.Inst.HandleGuildDungeonExit(body.continentId);
            }
            else
            {
                UnityEngine.Debug.Log("Receive Failed : GuildDungeonController is NULL");
            }
        }
    }
}
