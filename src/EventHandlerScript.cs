/*
 * Photon event handler with event code 0 and the base class's sub-code; when its controller is an
 * InGameController, it reads the event body as a hero revival event body.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class EventHandlerScript : PhotonEventHandler
{
    public EventHandlerScript(InGameController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get
        {
            return 0;
        }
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
        // Nothing is done unless the controller is an InGameController.
        InGameController controller = this.Controller as InGameController;

        if (controller != null)
        {
            SEBHeroRevivalEventBody ev = null;

            // The body arrives as raw bytes under the EventBody parameter code.
            ev = Body.DeserializeRaw<SEBHeroRevivalEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        }
    }
}
