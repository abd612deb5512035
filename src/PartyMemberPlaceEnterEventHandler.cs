/*
 * Tells the in-game controller that a party member has entered a place, passing the full
 * deserialized event body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyMemberPlaceEnterEventHandler : PhotonEventHandler
{
    public PartyMemberPlaceEnterEventHandler(InGameController controller) :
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
        // If this is null, the event is dropped without reading its body.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The body is taken from ParameterCode.EventBody and must be a byte[].
            SEBPartyMemberPlaceEnterEventBody parameter = Body.DeserializeRaw<SEBPartyMemberPlaceEnterEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The full body goes on, so the controller reads the member and place fields itself.
            innerController.ReceivePartyMemberPlaceEnterEvent(parameter);
        }
    }
}
