/*
 * Handles the reply to the sky dungeon exit command. A zero code passes the body to
 * GameUIController.ResponseSkyDungeonExit; other codes are only logged.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonExitHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    /// <summary>
    /// Built with a null base controller; only the UI controller field is used.
    /// </summary>
    public SkyDungeonExitHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            SkyDungeonExitResponseBody body = Body.DeserializeRaw<SkyDungeonExitResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseSkyDungeonExit(body);
        }
    }
}
