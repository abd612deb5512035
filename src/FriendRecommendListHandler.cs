/*
 * Handles the recommended-friend-list reply. After logging, a Success reply's Body parameter is
 * decoded as a FriendRecommendListResponseBody and passed to ResponseFriendRecommendList on the
 * GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class FriendRecommendListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FriendRecommendListHandler(GameUIController controller) : base()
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
        Debug.Log("FriendRecommendList::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // A failure code has no branch and leaves the controller uncalled.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FriendRecommendListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FriendRecommendListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFriendRecommendList(body);
        }
    }
}
