/*
 * Deserializes a monster hit event and forwards the whole body to the in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterHitEventHandler : PhotonEventHandler
{
    public MonsterHitEventHandler(InGameController controller) :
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
        // If the controller is not an InGameController, the event is dropped without error.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The EventBody parameter must be a byte[], because the explicit cast throws for other
            // non-null types.
            SEBMonsterHitEventBody parameter = Body.DeserializeRaw<SEBMonsterHitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveMonsterHitEvent(parameter);
        }
    }
}
