/*
 * Deserializes the event that ends this client's own flight and forwards the whole body to the
 * in-game controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class MyEndFlyEventHandler : PhotonEventHandler
{
    public MyEndFlyEventHandler(InGameController controller) :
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
        // A null here means the controller is not an InGameController, and the event is dropped.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The explicit byte[] cast throws if the EventBody parameter holds another type.
            SEBMyEndFlyEventBody parameter = Body.DeserializeRaw<SEBMyEndFlyEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveMyEndFlyEvent(parameter);
        }
    }
}
