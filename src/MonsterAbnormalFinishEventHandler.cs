/*
 * Deserializes a monster abnormal-state-finished event and hands the whole body to the in-game
 * controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterAbnormalFinishEventHandler : PhotonEventHandler
{
    public MonsterAbnormalFinishEventHandler(InGameController controller) :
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
        // If the controller is not an InGameController, this is null and the event is skipped.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The explicit byte[] cast on the EventBody parameter throws for any other non-null
            // value type.
            SEBMonsterAbnormalStateFinishedEventBody parameter = Body.DeserializeRaw<SEBMonsterAbnormalStateFinishedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The full body is passed so that the controller can read the monster and state fields
            // itself.
            innerController.ReceiveMonsterABnormalStateFinishEvent(parameter);
        }
    }
}
