/*
 * Handles the reply to the sky dungeon list request. A successful body goes to
 * GameUIController.ResponseSkyDungeonList; non-zero codes are only logged.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonListHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    /// <summary>
    /// Passing null to the base leaves the UI controller field as the handler's only link to a
    /// controller.
    /// </summary>
    public SkyDungeonListHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            SkyDungeonListResponseBody body = Body.DeserializeRaw<SkyDungeonListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseSkyDungeonList(body);
        }
    }
}
