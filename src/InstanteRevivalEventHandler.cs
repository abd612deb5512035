/*
 * Deserializes a hero revival event body, typed SEBHeroRevivalEventBody, and sends it to the
 * controller's instant-revival handler.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class InstanteRevivalEventHandler : PhotonEventHandler
{
    public InstanteRevivalEventHandler(InGameController controller) :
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
        // A null result here makes the handler skip the event without raising an error.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The body type and the controller method name differ, so changing either one means
            // checking that they still match.
            SEBHeroRevivalEventBody parameter = Body.DeserializeRaw<SEBHeroRevivalEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            innerController.ReceiveHeroInstantRevivalEvent(parameter);
        }
    }
}
