/*
 * Forwards a party member position change event to the in-game controller as the full deserialized
 * body.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class PartyMemberPositionChangedEventHandler : PhotonEventHandler
{
    public PartyMemberPositionChangedEventHandler(InGameController controller) :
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
        // A controller of another type yields null, and the event is ignored.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The body must be a byte[] under ParameterCode.EventBody, because the explicit cast
            // throws otherwise.
            SEBPartyMemberPositionChangedEventBody parameter = Body.DeserializeRaw<SEBPartyMemberPositionChangedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The position is not turned into a Vector3 here, unlike the movement handlers; the
            // controller gets the body as it is.
            innerController.ReceivePartyMemberPositionChangedEvent(parameter);
        }
    }
}
