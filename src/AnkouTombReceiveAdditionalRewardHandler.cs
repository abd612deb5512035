using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

/// <summary>
/// Passes the tomb's additional reward result to the game UI only on success with a body.
/// </summary>
public class AnkouTombReceiveAdditionalRewardHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public AnkouTombReceiveAdditionalRewardHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return RequestCode.ReqCodeAnkouTombReceiveAdditionalReward; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("AnkouTombReceiveAdditionalRewardHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // if response code == Success

        if (response.Parameters[ParameterKey.ResponseBody] != null)
        {
            // The body is checked before the return code; error replies are ignored.
            if (response.ReturnCode == ReturnValue.Success)
            {
                CommandBody.AnkouTombReceiveAdditionalRewardResponseBody body = Body.DeserializeRaw<CommandBody.AnkouTombReceiveAdditionalRewardResponseBody>((byte[])response.Parameters[ParameterKey.ResponseBody]);
                _controller.ResponseAnkouTombReceiveAdditionalReward(body);
            }
        }
    }
}
