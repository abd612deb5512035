using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;
using LocalCommon;

/// <summary>
/// The enter reply is only logged; the entry itself goes ahead through events.
/// </summary>
public class EnterCursedDockHandler : PhotonOperationHandler
{
    public EnterCursedDockHandler(CursedDockController controller)
        : base(controller)
    {

    }

    public override byte Code
    {
        get { return (byte)ClientCommandName.EnterDungeon; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("EnterDungeonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
    }
}
