/*
 * Relays a reflection-damage hit on a hero from the server to the in-game controller. The raw
 * EventBody bytes are deserialized, and the full body is forwarded unchanged.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using UnityEngine;
using ClientCommon.ServerEventBody;

public class HeroReflectionDamageHitEventHandler : PhotonEventHandler
{
    public HeroReflectionDamageHitEventHandler(InGameController controller) :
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
        InGameController innerController = this.Controller as InGameController;

        // Deserialization happens only when the controller cast succeeds, so a handler built on
        // another controller type does no work at all.
        if (innerController != null)
        {
            SEBHeroReflectionDamageHitEventBody parameter = Body.DeserializeRaw<SEBHeroReflectionDamageHitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            innerController.ReceiveHeroReflectionHitEvent(parameter);
        }
    }
}
