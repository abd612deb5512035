/*
 * Deserializes a hero mount-tier change event and hands the whole body object to the in-game
 * controller, leaving field access to ReceiveHeroMountTierChangeEvent.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class HeroMountTierChangeEventHandler : PhotonEventHandler
{
    public HeroMountTierChangeEventHandler(InGameController controller) :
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
        // A controller of any other type makes this null, so the event is ignored.
        InGameController innerController = this.Controller as InGameController;

        if (innerController != null)
        {
            // The EventBody parameter must hold a byte[]; the explicit cast throws otherwise.
            SEBHeroMountTierChangeEventBody parameter = Body.DeserializeRaw<SEBHeroMountTierChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            innerController.ReceiveHeroMountTierChangeEvent(parameter);
        }
    }
}
