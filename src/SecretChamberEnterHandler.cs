/*
 * Handles the reply to entering a secret chamber. On success it hands the decoded body to the game
 * UI controller. On failure the UI controller is not called; instead the static in-game controller
 * sends the command to return to the previous place.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class SecretChamberEnterHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    public SecretChamberEnterHandler(GameUIController controller) : base(null)
    {
       _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.SecretChamberEnterResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.SecretChamberEnterResponseBody>(rawBody);
            _controller.ResponseSecretChamberEnter(body, response.ReturnCode);
        }
        else
        {
            // This call goes through InGameController.Inst rather than the stored field, so an
            // in-game controller instance must exist.
            InGameController.Inst.SendEnterPrevPlaceCommand();
        }
    }
}
