/*
 * Handles the server response to a new-server-event activation request. It logs the return code
 * and message, deserializes the Body parameter bytes into the response body, and passes it to the
 * controller.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.CommandBody;

public class NewServerEventActivateHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public NewServerEventActivateHandler(GameUIController controller)
        : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("NewServerEventActivate::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        var respBody = Body.DeserializeRaw<NewServerEventActivateResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        _controller.ResponseActivateNewServerEvent(respBody);        
    }
}
