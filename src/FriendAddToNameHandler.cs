/*
 * Handles the reply to adding a friend by character name. Success passes the decoded
 * FriendAddToNameResponseBody to ResponseFriendAddToName, return code 101 calls NotFoundFriendName
 * instead, and every other code is dropped after the log line.
 */
using UnityEngine;
using ClientCommon;

public class FriendAddToNameHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FriendAddToNameHandler(GameUIController controller) : base()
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
        Debug.Log("FriendAddToName::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Code 101 is the only failure that reaches the controller, through the else-if branch
        // below, and no Body is decoded for it.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FriendAddToNameResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FriendAddToNameResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFriendAddToName(body);
        }
        else if (response.ReturnCode == 101)
        {
            // 「キャラクター名と一致するキャラクターが見つかりません」を表示する
            _controller.NotFoundFriendName();
        }
    }
}
