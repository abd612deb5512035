/*
 * Handles the reply to creating a secret chamber. It logs the reply and passes the outcome to the
 * game UI controller: the decoded body with code 0, or null with any other code.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class SecretChamberCreateHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    /// <summary>
    /// The base handler is given null, so replies reach the UI only through this field.
    /// </summary>
    public SecretChamberCreateHandler(GameUIController controller) : base(null)
    {
       _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberCreateHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.SecretChamberCreateResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.SecretChamberCreateResponseBody>(rawBody);
            // The return code is passed even in this branch, where it is 0.
            _controller.ResponseSecretChamberCreate(body, response.ReturnCode);
        }
        else
        {
           _controller.ResponseSecretChamberCreate(null, response.ReturnCode);
        }
    }
}
