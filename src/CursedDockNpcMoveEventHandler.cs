/*
 * Forwards cursed dock NPC move events to the CursedDockController's ReceiveCursedDockNpcMove. The
 * raw EventBody bytes are deserialized into an SEBCursedDockNpcMoveEventBody only after the
 * controller cast succeeds. Otherwise the event is ignored.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockNpcMoveEventHandler : PhotonEventHandler
{
    public CursedDockNpcMoveEventHandler(CursedDockController controller)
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
            ClientCommon.ServerEventBody.SEBCursedDockNpcMoveEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBCursedDockNpcMoveEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveCursedDockNpcMove(body);
        }
    }
}
