/*
 * Passes the server's cursed dock fail event to the CursedDockController. After logging, the event
 * body is deserialized into an SEBCursedDockFailEventBody and handed to
 * ReceiveCursedDockFailEvent. A controller of any other type turns the event into a log line only.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockFailEventHandler : PhotonEventHandler
{
    public CursedDockFailEventHandler(CursedDockController controller)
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
        Debug.Log("SEBPartyDungeonFailEventBody");

        CursedDockController controller = this.Controller as CursedDockController;

        if (controller != null)
        {
            ClientCommon.ServerEventBody.SEBCursedDockFailEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBCursedDockFailEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            controller.ReceiveCursedDockFailEvent(body);
        }
    }
}
