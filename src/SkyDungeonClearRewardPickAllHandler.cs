/*
 * Handles the reply to picking all sky dungeon clear rewards. On a zero return code it forwards
 * the changed inventory slots, dia and reward gears to the game UI of the in-game view.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class SkyDungeonClearRewardPickAllHandler : PhotonOperationHandler
{
    private InGameController _controller = null;

    public SkyDungeonClearRewardPickAllHandler(InGameController controller) : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonClearRewardPickAllHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            SkyDungeonClearRewardPickAllResponseBody body = Body.DeserializeRaw<SkyDungeonClearRewardPickAllResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // The controlled view must be an InGame; otherwise the cast yields null and the next
            // line throws.
            InGame _view = _controller.ControlledView as InGame;
            _view.gameUI.ResponseRewardPickAll(body.changedInventorySlots, body.dia, body.rewardGears);
        }
    }
}
