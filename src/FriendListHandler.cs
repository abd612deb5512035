/*
 * Logs the friend-list reply and, when its code is Success, decodes the Body parameter into a
 * FriendListResponseBody and hands it to ResponseFriendList on the GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class FriendListHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FriendListHandler(GameUIController controller) : base()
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
        Debug.Log("FriendList::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Other codes end here, so the controller's list is not updated.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FriendListResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FriendListResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFriendList(body);
        }
    }
}
