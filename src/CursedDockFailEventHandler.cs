using UnityEngine;
using ExitGames.Client.Photon;
using LocalCommon;
using ClientCommon;

/// <summary>
/// Passes the cursed dock fail event to the controller, which then shows the fail result.
/// </summary>
public class CursedDockFailEventHandler : PhotonEventHandler
{
    public CursedDockFailEventHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return (byte)CommonDataName.CursedDockFailEvent; }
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

        CursedDockController controller = this.controller as CursedDockController;

        if (controller != null)
        {
            ServerEventBody.SEBCursedDockFailEventBody body = Body.DeserializeRaw<ServerEventBody.SEBCursedDockFailEventBody>((byte[])eventData.Parameters[1]);

            controller.ReceiveCursedDockFailEvent(body);
        }
    }
}
