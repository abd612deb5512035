/*
 * Receives the reply to the cursed dock enter request and only logs its return code and debug
 * message. Nothing is passed on to the controller.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class EnterCursedDockHandler : PhotonOperationHandler
{
    public EnterCursedDockHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("EnterDungeonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
    }
}
