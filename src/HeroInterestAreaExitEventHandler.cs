/*
 * Turns a server event saying a hero has left the interest area into a controller call. The raw
 * event body is deserialized, and only the hero's accountHeroId is passed on to ReceiveExitUser.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class HeroInterestAreaExitEventHandler : PhotonEventHandler
{
    public HeroInterestAreaExitEventHandler(InGameController controller): base(controller)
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
        // When Controller is not an InGameController, `as` yields null and the event is dropped
        // without an error.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The body must be a byte[] stored under ParameterCode.EventBody, because the explicit
            // cast throws for any other non-null type.
            SEBHeroInterestAreaExitEventBody parameters = Body.DeserializeRaw<SEBHeroInterestAreaExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            innerController.ReceiveExitUser(parameters.accountHeroId);
        }
    }
}
