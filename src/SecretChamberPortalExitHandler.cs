/*
 * Handles the reply to leaving a portal inside a secret chamber. It logs the reply and, on return
 * code 0, hands the decoded body to the SecretChamberController.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class SecretChamberPortalExitHandler : PhotonOperationHandler
{
    private SecretChamberController _controller = null;
    public SecretChamberPortalExitHandler(SecretChamberController controller) : base(controller)
    {
         // The base handler and this field both hold the controller passed in.
         _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberPortalExitHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // Any non-zero code stops here, and the log above is its only record.
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.SecretChamberPortalExitResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.SecretChamberPortalExitResponseBody>(rawBody);
            _controller.ReceiveSecretChamberPortalExitCommand(body);
        }
        else
        {
        }
    }
}
