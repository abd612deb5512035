/*
 * Deserializes a monster add event and forwards only its monster field to the in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MonsterAddEventHandler : PhotonEventHandler
{
    public MonsterAddEventHandler(InGameController controller) :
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
        // A controller of another type makes this null, and the event is dropped.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The EventBody parameter must hold a byte[] for the explicit cast to succeed.
            SEBMonsterAddEventBody parameter = Body.DeserializeRaw<SEBMonsterAddEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // Only the monster data is passed on, so any other fields in the body are not seen by
            // the controller.
            innerController.ReceiveMonsterAddEvent(parameter.monster);
        }
    }
}
