/*
 * Forwards cursed dock NPC hit events to the CursedDockController's ReceiveNpcDamageEvent. The raw
 * EventBody bytes are deserialized into an SEBCursedDockNpcHitEventBody first. When the handler's
 * controller is not a CursedDockController, the event is dropped without deserializing.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockNpcHitEventHandler : PhotonEventHandler
{
    public CursedDockNpcHitEventHandler(CursedDockController controller)
        : base(controller)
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
        CursedDockController controller = this.Controller as CursedDockController;

        if (controller != null)
        {
            ClientCommon.ServerEventBody.SEBCursedDockNpcHitEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBCursedDockNpcHitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveNpcDamageEvent(body);
        }

    }
}
