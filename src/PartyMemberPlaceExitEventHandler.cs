/*
 * Tells the in-game controller that a party member has left a place, passing the full deserialized
 * event body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyMemberPlaceExitEventHandler : PhotonEventHandler
{
    public PartyMemberPlaceExitEventHandler(InGameController controller) :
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
        // When the controller is not an InGameController, this is null and nothing runs.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The explicit byte[] cast throws if the EventBody parameter holds another type.
            SEBPartyMemberPlaceExitEventBody parameter = Body.DeserializeRaw<SEBPartyMemberPlaceExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // This pairs with the place-enter handler, and each calls its own controller method.
            innerController.ReceivePartyMemberPlaceExitEvent(parameter);
        }
    }
}
