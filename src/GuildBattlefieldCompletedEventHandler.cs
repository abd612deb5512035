/*
 * Decodes the server's guild battlefield completion event and passes it to
 * GuildBattlefieldController.ReceiveGuildBattlefieldCompleted. That method applies the character's
 * final stats and shows the win or the loss panel.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class GuildBattlefieldCompletedEventHandler : PhotonEventHandler
{
    public GuildBattlefieldCompletedEventHandler(GuildBattlefieldController controller)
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

    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        GuildBattlefieldController controller = base.Controller as GuildBattlefieldController;
        if (controller != null)
        {
            // The bytes under ParameterCode.EventBody are deserialized only when the owning
            // controller is a GuildBattlefieldController; otherwise the event is dropped without
            // any call.
            SEBGuildBattlefieldCompletedEventBody body =
                Body.DeserializeRaw<SEBGuildBattlefieldCompletedEventBody>(
                    (byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveGuildBattlefieldCompleted(body);
        }
    }
}
