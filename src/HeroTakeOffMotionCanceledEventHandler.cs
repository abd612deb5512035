/*
 * Forwards a server notice that a hero's take-off motion was cancelled to the in-game controller.
 * The raw EventBody bytes are deserialized, and the whole body is passed on.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class HeroTakeOffMotionCanceledEventHandler : PhotonEventHandler
{
    public HeroTakeOffMotionCanceledEventHandler(InGameController controller) :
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
        // Events are ignored without error unless the controller is an InGameController.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The explicit byte[] cast throws if the EventBody parameter holds any other non-null
            // type.
            SEBHeroTakeOffMotionCanceledEventBody parameters = Body.DeserializeRaw<SEBHeroTakeOffMotionCanceledEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveHeroTakeOffMotionCanceledEvent(parameters);
        }
    }
}
