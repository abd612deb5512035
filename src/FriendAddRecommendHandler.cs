using UnityEngine;
using ClientCommon;

/// <summary>
/// Passes the result of adding a recommended friend to the UI controller.
/// </summary>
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
            return (byte)OperationCode.FriendAddRecommend;
        }
    }

    /// <summary>
    /// Only success reaches the controller; any other return code is logged and then dropped.
    /// </summary>
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("FriendAddRecommend::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            CommandBody.FriendAddRecommendResponseBody body = Body.DeserializeRaw<CommandBody.FriendAddRecommendResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFriendAddRecommend(body);
        }
    }
}
