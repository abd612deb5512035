/*
 * Decodes the battlefield start event and hands it to
 * GuildBattlefieldController.ReceiveGuildBattlefieldStart. That method finds the player's own
 * camp, marks heroes of other camps as Mob and builds the member list.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class GuildBattlefieldStartEventHandler : PhotonEventHandler
{
    public GuildBattlefieldStartEventHandler(GuildBattlefieldController controller)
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

    /// <summary>
    /// If base.Controller is not a GuildBattlefieldController, the cast yields null and the event
    /// is ignored without being deserialized.
    /// </summary>
    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        GuildBattlefieldController controller = base.Controller as GuildBattlefieldController;
        if (controller != null)
        {
            SEBGuildBattlefieldStartEventBody body =
                Body.DeserializeRaw<SEBGuildBattlefieldStartEventBody>(
                (byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveGuildBattlefieldStart(body);
        }
    }
}
