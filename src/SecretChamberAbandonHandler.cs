/*
 * Handles the reply to abandoning a secret chamber. It logs the reply and, on return code 0,
 * passes the decoded body to the SecretChamberController.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class SecretChamberAbandonHandler : PhotonOperationHandler
{
    private SecretChamberController _controller = null;
    public SecretChamberAbandonHandler(SecretChamberController controller) : base(controller)
    {
         // The base handler and this field both hold the same controller.
         _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberAbandonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // A non-zero code never reaches the controller; the log line above is its only trace.
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.SecretChamberAbandonResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.SecretChamberAbandonResponseBody>(rawBody);
            _controller.ReceiveSecretChamberAbandonCommand(body);
        }
        else
        {
        }
    }
}
