using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;
using LocalCommon;

/// <summary>
/// Passes monster hit events to the controller's damage handling; the body is in parameter 1.
/// </summary>
public class CursedDockNpcHitEventHandler : PhotonEventHandler
{
    public CursedDockNpcHitEventHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return (byte)CommonDataName.CursedDockNpcHitEvent; }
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
        CursedDockController controller = this.controller as CursedDockController;

        if (controller != null)
        {
            ServerEventBody.SEBCursedDockNpcHitEventBody body = Body.DeserializeRaw<ServerEventBody.SEBCursedDockNpcHitEventBody>((byte[])eventData.Parameters[1]);

            controller.ReceiveNpcDamageEvent(body);
        }

    }
}
