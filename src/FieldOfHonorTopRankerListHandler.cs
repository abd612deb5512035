/*
 * Handles the top-ranker-list reply. The return code is logged and, on Success only, the Body
 * parameter is decoded as a FieldOfHonorTopRankerListResponseBody and given to
 * ResponseFieldOfHonorTopRankerList on the GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class FieldOfHonorTopRankerListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FieldOfHonorTopRankerListHandler(GameUIController controller) : base()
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
        Debug.Log("FieldOfHonorTopRankerListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // With no else branch, a failure code leaves the controller's ranker list untouched.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FieldOfHonorTopRankerListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FieldOfHonorTopRankerListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFieldOfHonorTopRankerList(body);
        }
    }
}
