/*
 * Handles the reply to picking one sky dungeon clear reward. It passes the result to the in-game
 * UI's ResponseRewardPick along with the dia, the picked entry id and the reward gear.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;


public class SkyDungeonClearRewardPickHandler : PhotonOperationHandler
{
    private InGameController _controller = null;

    public SkyDungeonClearRewardPickHandler(InGameController controller) : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("SkyDungeonClearRewardPickHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == 0)
        {
            SkyDungeonClearRewardPickResponseBody body = Body.DeserializeRaw<SkyDungeonClearRewardPickResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // The single changed slot is wrapped in a one-element array so the UI receives the
            // same shape as for pick-all. When no slot changed, the array stays null rather than
            // holding a null entry.
            PDInventorySlot[] changedInventoryCount = null;
            if (body.changedInventorySlot != null)
            {
                changedInventoryCount = new PDInventorySlot[1] { body.changedInventorySlot };
            }
            InGame _view = _controller.ControlledView as InGame;
            _view.gameUI.ResponseRewardPick(changedInventoryCount, body.dia, body.pickedPickEntryId, body.rewardGear);
        }
    }
}
