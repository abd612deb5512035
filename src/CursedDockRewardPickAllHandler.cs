/*
 * Applies the result of picking every cursed dock reward to the game UI. Only a Success return
 * code is handled. The body's changed inventory slots, dia amount and reward gears then go to
 * ResponseRewardPickAll on the gameUI of the InGameController's view.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockRewardPickAllHandler : PhotonOperationHandler
{
    /// <summary>
    /// Kept typed as InGameController so its ControlledView can be reached directly when the
    /// response arrives.
    /// </summary>
    private InGameController _controller;

    public CursedDockRewardPickAllHandler(InGameController controller)
        : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("CursedDockRewardPickAllHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success) //정상인 경우만 처리 한다.
        {
            ClientCommon.CommandBody.CursedDockRewardPickAllResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.CursedDockRewardPickAllResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            (_controller.ControlledView as InGame).gameUI.ResponseRewardPickAll(body.changedInventorySlots, body.dia, body.rewardGears);
        }
    }
}
