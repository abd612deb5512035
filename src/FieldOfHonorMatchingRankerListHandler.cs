/*
 * Forwards the matching-ranker-list reply to the GameUIController. The return code and debug
 * message are logged first. Only ReturnCode.Success leads to decoding the Body parameter into a
 * FieldOfHonorMatchingRankerListResponseBody, and other codes end the call with no UI update.
 */
using UnityEngine;
using ClientCommon;

public class FieldOfHonorMatchingRankerListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FieldOfHonorMatchingRankerListHandler(GameUIController controller) : base()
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
        Debug.Log("FieldOfHonorMatchingRankerListHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // There is no else branch, so the controller is never told that a request failed.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FieldOfHonorMatchingRankerListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FieldOfHonorMatchingRankerListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFieldOfHonorMatchingRankerList(body);
        }
    }
}
