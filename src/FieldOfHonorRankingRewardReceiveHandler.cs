/*
 * Forwards a successful ranking-reward-receive reply to the GameUIController as a decoded
 * FieldOfHonorRankingRewardReceiveResponseBody. Every reply, whatever its code, is logged with its
 * debug message first.
 */
using UnityEngine;
using ClientCommon;

public class FieldOfHonorRankingRewardReceiveHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FieldOfHonorRankingRewardReceiveHandler(GameUIController controller) : base()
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
        Debug.Log("FieldOfHonorRankingRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Any other return code falls into the empty branch below, so the controller gets no call
        // and only the log line records the failure.
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FieldOfHonorRankingRewardReceiveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FieldOfHonorRankingRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseFieldOfHonorRankingRewardReceive(body);
        }
        else
        {
			
        }
    }
}
