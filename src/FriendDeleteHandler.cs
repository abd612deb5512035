/*
 * Handles the friend-delete reply. The code is logged, and on Success alone the Body parameter is
 * decoded as a FriendDeleteResponseBody for ResponseFriendDelete on the GameUIController.
 */
using UnityEngine;
using ClientCommon;

public class FriendDeleteHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FriendDeleteHandler(GameUIController controller) : base()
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
        Debug.Log("FriendDelete::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Without an else branch, a failed delete produces no controller call.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FriendDeleteResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FriendDeleteResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFriendDelete(body);
        }
    }
}
