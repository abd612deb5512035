/*
 * Handles the gold dungeon info reply. The Body parameter is decoded as a
 * GoldDungeonInfoResponseBody before the code is checked, and it reaches ResponseGoldDungeonInfo
 * on the GameUIController only for ReturnCode.Success.
 */
using UnityEngine;
using ClientCommon;

public class GoldDungeonInfoHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GoldDungeonInfoHandler(GameUIController controller) : base()
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("GoldDungeonInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        ClientCommon.CommandBody.GoldDungeonInfoResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GoldDungeonInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

        // There is no failure branch, so other codes end after decoding with no controller call.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            _controller.ResponseGoldDungeonInfo(body);
        }
    }
}
