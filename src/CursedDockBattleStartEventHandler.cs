/*
 * Passes the server's cursed dock battle-start event to the CursedDockController. The event body
 * is deserialized into an SEBCursedDockBattleStartEventBody and handed to
 * ReceiveCursedDockBattleStart. When the controller is of another type, the event is dropped
 * without being read.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockBattleStartEventHandler : PhotonEventHandler
{
    public CursedDockBattleStartEventHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return 0; }
    }
    
    /// <summary>
    /// Returns the base value unchanged, so sub-code matching is whatever the base handler defines.
    /// </summary>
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
            ClientCommon.ServerEventBody.SEBCursedDockBattleStartEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBCursedDockBattleStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveCursedDockBattleStart(body);
        }

    }
}
