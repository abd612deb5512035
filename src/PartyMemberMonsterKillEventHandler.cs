/*
 * Deserializes an event reporting that a party member killed a monster, and forwards the whole
 * body to the in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyMemberMonsterKillEventHandler : PhotonEventHandler
{
    public PartyMemberMonsterKillEventHandler(InGameController controller) :
        base(controller)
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
        // A controller of another type makes this null, and the event is skipped.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The EventBody parameter must hold a byte[], because the explicit cast throws for
            // other non-null types.
            SEBPartyMemberMonsterKillEventBody parameter = Body.DeserializeRaw<SEBPartyMemberMonsterKillEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            innerController.ReceivePartyMemberMonsterKillEvent(parameter);
        }
    }
}
