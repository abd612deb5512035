/*
 * Logs the return code and debug message of the server's story-dungeon exit response and takes no
 * further action on the controller.
 */
using ClientCommon;
using ExitGames.Client.Photon;

public class StoryDungeonExitGameHandler : PhotonOperationHandler
{
    public StoryDungeonExitGameHandler(TownController controller) : base(controller) { }

    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("StoryDungeonExitGameHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
    }
}
