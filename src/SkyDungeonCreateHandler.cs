/*
 * Handles the reply to the sky dungeon create command. A successful body goes to
 * GameUIController.ResponseSkyDungeonCreate; failures are only logged.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonCreateHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    /// <summary>
    /// The base is given null, so the handler reaches the UI controller only through its own field
    /// and never through a base controller.
    /// </summary>
    public SkyDungeonCreateHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonCreateHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            SkyDungeonCreateResponseBody body = Body.DeserializeRaw<SkyDungeonCreateResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseSkyDungeonCreate(body);
        }
    }
}
