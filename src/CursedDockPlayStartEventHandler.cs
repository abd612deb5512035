/*
 * Starts cursed dock play when the server's play-start event arrives. After logging, it
 * deserializes the event body when one is present and starts the dungeon on the controlled view's
 * gameUI. It then tells the CursedDockController through ReceiveCursedDockPlayStartEvent, which
 * takes no body.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockPlayStartEventHandler : PhotonEventHandler
{
    public CursedDockPlayStartEventHandler(CursedDockController controller)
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
        Debug.Log("CursedDockPlayStartEventHandler");

        CursedDockController controller = this.Controller as CursedDockController;

        if (controller != null)
        {
            if ((byte[])eventData.Parameters[(byte)ParameterCode.EventBody] != null)
            {
                ClientCommon.ServerEventBody.SEBCursedDockPlayStartEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBCursedDockPlayStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            }
            ((InGame)controller.ControlledView).gameUI.DungeonStart();

            // Runs after DungeonStart, so the dungeon UI is already started when the controller
            // handles play start.
            controller.ReceiveCursedDockPlayStartEvent();
        }
    }
}
