/*
 * Routes the friend-add reply to one of two ResponseFriendAdd overloads on the GameUIController.
 * On Success the decoded FriendAddResponseBody is passed, and for any other code the raw return
 * code is passed as an int.
 */
using UnityEngine;
using ClientCommon;

public class FriendAddHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FriendAddHandler(GameUIController controller) : base()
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
        Debug.Log("FriendAdd::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FriendAddResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FriendAddResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFriendAdd(body);
        }
        else
        {
			// Every non-success code reaches the controller, widened from short to int, so error
			// handling lives in the controller's int overload. No Body parameter is read on this
			// path.
			_controller.ResponseFriendAdd((int)response.ReturnCode);
        }
    }
}
