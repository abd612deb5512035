/*
 * Passes the arena info response to the game UI controller. On return code 0 the body is
 * deserialized and handed to ResponseArenaInfo. Any other code falls into the empty else, and only
 * the log line records it.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ArenaInfoHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public ArenaInfoHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("ArenaInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.ArenaInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.ArenaInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseArenaInfo(body);
        }
        else
        {

        }
    }
}
