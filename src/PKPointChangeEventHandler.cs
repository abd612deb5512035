/*
 * Forwards a PK point change event to the in-game controller as the full deserialized body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PKPointChangeEventHandler : PhotonEventHandler
{
    public PKPointChangeEventHandler(InGameController controller) :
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
        // If the controller is of another type, this is null and the event is skipped.
        InGameController innerController = this.Controller as InGameController;
        if (innerController != null)
        {
            // The body must be stored as a byte[] under ParameterCode.EventBody, because the
            // explicit cast throws otherwise.
            SEBPKPointChangeEventBody parameter = Body.DeserializeRaw<SEBPKPointChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceivePKPointChange(parameter);
        }
    }
}
