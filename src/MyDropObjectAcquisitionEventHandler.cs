/*
 * Deserializes the body of a drop-object acquisition event when the handler's controller is an
 * InGameController. The result is held in a local variable.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class MyDropObjectAcquisitionEventHandler : PhotonEventHandler
{
    public MyDropObjectAcquisitionEventHandler(InGameController controller) : base(controller)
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
        // A controller of another type yields null, and the body is not read.
        InGameController innerController = this.Controller as InGameController;
        if (innerController != null)
        {
            // The EventBody parameter must be a byte[], because the explicit cast throws for any
            // other non-null type.
            SEBDropObjectAcquiredEventBody parameter = Body.DeserializeRaw<SEBDropObjectAcquiredEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
         
        }
    }
}
