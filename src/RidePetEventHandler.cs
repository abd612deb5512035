/*
 * Deserializes a pet-riding event and forwards the whole body to the in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class RidePetEventHandler:PhotonEventHandler
{
    public RidePetEventHandler(InGameController controller)
        : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        // If the controller is not an InGameController, this is null and the event is skipped.
        InGameController innerController = this.Controller as InGameController;
        if (innerController != null)
        {
            // The EventBody parameter must hold a byte[], because the explicit cast throws for any
            // other non-null type.
            SEBRidePetEventBody parameters = Body.DeserializeRaw<SEBRidePetEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveRidePetEvent(parameters);
        }
    }
}
