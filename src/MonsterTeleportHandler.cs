/*
 * Handles the server's response to a monster teleport operation. It logs the return code and debug
 * message, and on success it deserializes the response body and passes it to the in-game
 * controller.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;

public class MonsterTeleportHandler : PhotonOperationHandler
{
    /// <summary>
    /// This typed copy of the controller passed to the base class lets the response be forwarded
    /// without a cast.
    /// </summary>
    private InGameController _controller;

    public MonsterTeleportHandler(InGameController controller) :
        base(controller)
    { 
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("MonsterTeleportHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // The result body is read only on OK, from the Body parameter.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // Operation responses carry their body under ParameterCode.Body, not the
            // ParameterCode.EventBody used by events, and it must be a byte[] for the cast to
            // succeed.
            MonsterTeleportResponseBody parameters = Body.DeserializeRaw<MonsterTeleportResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            _controller.ReceiveMonsterTeleport(parameters);
        }
        else
        { 
        
        }
    }
}
