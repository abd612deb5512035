/*
 * Handles the reply to a request that takes every fallen city reward at once. It logs the reply,
 * then on success hands the changed inventory slots, the dia amount and the reward gears to the
 * in-game UI.
 */
using UnityEngine;

using LitJson;
using ClientCommon;


public class FallenCityRewardPickAllHandler : PhotonOperationHandler
{
    private InGameController _controller = null;
    public FallenCityRewardPickAllHandler(InGameController controller) : base(controller)
    {
         _controller = controller;
    }

    public override byte Code { get { return 0; } }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The return code and debug message are logged for every reply, and this line is the only
        // trace of a non-zero code.
        Debug.Log("FallenCityRewardPickAllHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            // The controller's view must be an InGame, because a failed cast gives null and
            // reaching gameUI then throws.
            byte[] rawBody = (byte[])response.Parameters[(byte)ParameterCode.Body];
            ClientCommon.CommandBody.FallenCityRewardPickAllResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.FallenCityRewardPickAllResponseBody>(rawBody);
            
            (_controller.ControlledView as InGame).gameUI.ResponseRewardPickAll(body.changedInventorySlots, body.dia, body.rewardGears);
        }
        else
        {
        }
    }
}
