/*
 * Handles the reply to removing the Field of Honor waiting time. A Success reply is decoded into a
 * FieldOfHonorWaitingTimeRemoveResponseBody for ResponseFieldOfHonorWaitingTimeRemove on the
 * GameUIController, and every reply is logged first.
 */
using UnityEngine;
using ClientCommon;

public class FieldOfHonorWaitingTimeRemoveHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FieldOfHonorWaitingTimeRemoveHandler(GameUIController controller) : base()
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
        Debug.Log("FieldOfHonorWaitingTimeRemoveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // A failure code reaches the empty branch below, so the controller is not called and no
        // Body parameter is read.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FieldOfHonorWaitingTimeRemoveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FieldOfHonorWaitingTimeRemoveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFieldOfHonorWaitingTimeRemove(body);
        }
        else
        {
			
        }
    }
}
