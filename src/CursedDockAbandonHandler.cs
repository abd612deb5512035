using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;
using LocalCommon;

/// <summary>
/// Handles the server reply to the dungeon abandon command for the cursed dock.
/// </summary>
public class CursedDockAbandonHandler : PhotonOperationHandler
{
    public CursedDockAbandonHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return (byte)ClientCommandName.DungeonAbandon; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        // The response body is read from parameter 2; a null body is ignored without any error.
        byte[] bodyBin = (byte[])response.Parameters[2];
        if (bodyBin != null)
        {
            CursedDockController controller = this.controller as CursedDockController;
            if (controller != null)
            {
                CommandBody.CursedDockAbandonResponseBody body = Body.DeserializeRaw<CommandBody.CursedDockAbandonResponseBody>(bodyBin);
                controller.ReceiveCursedDockAbandonCommand(body);
            }
        }
    }
}
