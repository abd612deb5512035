/*
 * Handles the reply to leaving a secret chamber. It logs the reply and forwards the outcome to the
 * game UI controller: the decoded body with code 0, or null with any other code.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class SecretChamberExitHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    public SecretChamberExitHandler(GameUIController controller) : base(null)
    {
       // The base handler receives null, so this field is the only route to the UI.
       _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // With a non-zero code the UI receives only the code, so ResponseSecretChamberExit must
        // cope with a null body.
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.SecretChamberExitResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.SecretChamberExitResponseBody>(rawBody);
            _controller.ResponseSecretChamberExit(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponseSecretChamberExit(null, response.ReturnCode);
        }
    }
}
