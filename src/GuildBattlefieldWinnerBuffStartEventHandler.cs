/*
 * Decodes the winner buff start event and passes it to GuildBattlefieldController. The controller
 * turns the buff's remaining time into an end point on Time.realtimeSinceStartup and stores it
 * through Config.instance.GuildBattlefield.SetBuff.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class GuildBattlefieldWinnerBuffStartEventHandler : PhotonEventHandler
{
    public GuildBattlefieldWinnerBuffStartEventHandler(GuildBattlefieldController controller)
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
    /// As with the other battlefield handlers, the body is deserialized only when the owning
    /// controller has the expected type.
    /// </summary>
    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        GuildBattlefieldController controller = base.Controller as GuildBattlefieldController;
        if (controller != null)
        {
            SEBGuildBattlefieldWinnerBuffStartEventBody body =
                Body.DeserializeRaw<SEBGuildBattlefieldWinnerBuffStartEventBody>(
                    (byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveGuildBattlefieldWinnerBuffStart(body);
        }
    }
}
