/*
 * Handles the server's reply to a level-up master event entry reward claim. On success the decoded
 * body goes to GameUIController.ReceiveLevelUpMasterEventEntryRewardReceive. Return codes 101 to
 * 104 each show a centered, localized toast. After the toast, 101 and 102 close the new-server
 * popup, while 103 and 104 call SendLevelUpMasterEventInfo on the controller. Every non-zero code
 * then ends with the same receive method called with null.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LevelUpMasterEventEntryRewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LevelUpMasterEventEntryRewardReceiveHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LevelUpMasterEventEntryRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LevelUpMasterEventEntryRewardReceiveResponseBody levelUpMasterEventEntryRewardReceiveResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.LevelUpMasterEventEntryRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveLevelUpMasterEventEntryRewardReceive(levelUpMasterEventEntryRewardReceiveResponseBody);
			// Returning here keeps the success path from also reaching the null call at the end of
			// the method.
			return;
		}
		if (response.ReturnCode == 101)
		{
			_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_025"], 0, ToastPosition.Center);
			_controller._view.CloseNewServerPopup();
		}
		else if (response.ReturnCode == 102)
		{
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
			_controller._view.CloseNewServerPopup();
		}
		else if (response.ReturnCode == 103)
		{
			_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_024"], 0, ToastPosition.Center);
			_controller.SendLevelUpMasterEventInfo();
		}
		else if (response.ReturnCode == 104)
		{
			// Code 104 is the only branch that writes shared state, setting
			// Config.instance.LastestReturnValue to the inventory-full value before its toast.
			Config.instance.LastestReturnValue = ReturnValue.Error_InventoryIsFull;
			_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);
			_controller.SendLevelUpMasterEventInfo();
		}
		// This runs for every non-zero code, matched above or not, so the controller gets a null
		// body on any failure.
		_controller.ReceiveLevelUpMasterEventEntryRewardReceive(null);
	}
}
