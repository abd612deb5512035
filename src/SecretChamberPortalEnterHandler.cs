/*
 * Handles the reply to entering a portal inside a secret chamber. It logs the reply and, on return
 * code 0, hands the decoded body to the SecretChamberController.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class SecretChamberPortalEnterHandler : PhotonOperationHandler
{
    private SecretChamberController _controller = null;
    public SecretChamberPortalEnterHandler(SecretChamberController controller) : base(controller)
    {
         // The same controller is held by the base handler and by this field.
         _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberPortalEnterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Only code 0 reaches the controller; any other code is seen only in the log line above.
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.SecretChamberPortalEnterResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.SecretChamberPortalEnterResponseBody>(rawBody);
            _controller.ReceiveSecretChamberPortalEnterCommand(body);
        }
        else
        {
        }
    }
}
