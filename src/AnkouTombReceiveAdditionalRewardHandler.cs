/*
 * Forwards the tomb additional-reward response to the game UI controller. The body's presence is
 * checked before the return code, and the body is passed on only when both checks hold. On failure
 * the controller gets no call at all, unlike the pet arrange handlers, which pass null.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class AnkouTombReceiveAdditionalRewardHandler : PhotonOperationHandler
{
    GameUIController _controller;

    public AnkouTombReceiveAdditionalRewardHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    public override byte Code { get { return 0; } }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("AnkouTombReceiveAdditionalRewardHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // if response code == Success

        if (response.Parameters[(byte)ParameterCode.Body] != null)
        {
            if (response.ReturnCode == (short)ReturnCode.Success)
            {
                ClientCommon.CommandBody.AnkouTombReceiveAdditionalRewardResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.AnkouTombReceiveAdditionalRewardResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
                _controller.ResponseAnkouTombReceiveAdditionalReward(body);
            }
        }
    }
}
