/*
 * Handles the reply to the sky dungeon enter command; on success the body goes to
 * GameUIController.ResponseSkyDungeonEnter.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonEnterHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    /// <summary>
    /// The base receives null; the UI controller is held only in this handler's own field.
    /// </summary>
    public SkyDungeonEnterHandler(GameUIController controller) : base(null)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            SkyDungeonEnterResponseBody body = Body.DeserializeRaw<SkyDungeonEnterResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseSkyDungeonEnter(body);
        }
        else
        {
            // Any non-zero code sends the player back to the previous place through
            // InGameController.Inst, which must be set at that point.
            InGameController.Inst.SendEnterPrevPlaceCommand();
        }
    }
}
