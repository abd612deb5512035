/*
 * Handles the reply to adding a recommended friend. The code is logged, and only on Success is the
 * Body parameter decoded as a FriendAddRecommendResponseBody and passed to
 * ResponseFriendAddRecommend on the GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class FriendAddRecommendHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FriendAddRecommendHandler(GameUIController controller) : base()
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
        Debug.Log("FriendAddRecommend::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Failure codes have no branch, so the controller gets no call for them.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FriendAddRecommendResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FriendAddRecommendResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFriendAddRecommend(body);
        }
    }
}
