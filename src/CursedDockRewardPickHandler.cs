/*
 * Applies the result of picking one cursed dock reward to the game UI. On Success only, the body
 * yields the changed inventory slots, dia, the picked entry id and the rewarded gear. All four are
 * passed to ResponseRewardPick on the gameUI of the InGameController's view; other return codes
 * are just logged.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class CursedDockRewardPickHandler : PhotonOperationHandler
{
    private InGameController _controller;

    public CursedDockRewardPickHandler(InGameController controller)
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
        Debug.Log("CursedDockRewardPickHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success) //정상인 경우만 처리 한다.
        {
            ClientCommon.CommandBody.CursedDockRewardPickResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.CursedDockRewardPickResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            (_controller.ControlledView as InGame).gameUI.ResponseRewardPick(body.changedInventorySlots, body.dia, body.pickedPickEntryId, body.rewardGear);
        }
    }
}
