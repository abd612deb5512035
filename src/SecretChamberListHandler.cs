/*
 * Handles the reply to a secret chamber list request. It logs the reply and passes the outcome to
 * the game UI controller: the decoded body on code 0, or null with the code otherwise.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class SecretChamberListHandler : PhotonOperationHandler
{
    private GameUIController _controller = null;

    /// <summary>
    /// The base handler is given null, and the UI is reached only through this field.
    /// </summary>
    public SecretChamberListHandler(GameUIController controller) : base(null)
    {
       _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("SecretChamberListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // On any non-zero code ResponseSecretChamberList gets a null body, so it must check for
        // null before reading entries.
        if (response.ReturnCode == 0)
        {
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.SecretChamberListResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.SecretChamberListResponseBody>(rawBody);
            _controller.ResponseSecretChamberList(body, response.ReturnCode);
        }
        else
        {
            _controller.ResponseSecretChamberList(null, response.ReturnCode);
        }
    }
}
