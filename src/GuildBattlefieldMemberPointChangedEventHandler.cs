/*
 * Decodes a member point change event and forwards it to GuildBattlefieldController. The
 * controller updates that member's kill count and points, recomputes the team's total, tracks the
 * leading team and re-sorts the scoreboard.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class GuildBattlefieldMemberPointChangedEventHandler : PhotonEventHandler
{
    public GuildBattlefieldMemberPointChangedEventHandler(GuildBattlefieldController controller)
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
    /// The controller registers this handler in its EventSubCodeHandlers table under
    /// EventSubCode.GuildBattlefieldMemberPointChanged.
    /// </summary>
    public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        GuildBattlefieldController controller = base.Controller as GuildBattlefieldController;
        if (controller != null)
        {
            SEBGuildBattlefieldMemberPointChangedEventBody body =
                Body.DeserializeRaw<SEBGuildBattlefieldMemberPointChangedEventBody>(
                    (byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveGuildBattlefieldMemberPointChanged(body);
        }
    }
}
