/*
 * Handles the server's reply to the sky dungeon abandon command. A zero return code has its body
 * deserialized and passed to SkyDungeonController.ReceiveSkyDungeonAbandonCommand, which updates
 * the hero and loads the town or region scene.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;


public class SkyDungeonAbandonHandler : PhotonOperationHandler
{
    private SkyDungeonController _controller = null;

    public SkyDungeonAbandonHandler(SkyDungeonController controller) : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Any non-zero code is only logged; the controller is not told.
        if (response.ReturnCode == 0)
        {
            SkyDungeonAbandonResponseBody body = Body.DeserializeRaw<SkyDungeonAbandonResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ReceiveSkyDungeonAbandonCommand(body);
        }
    }
}
