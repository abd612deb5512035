/*
 * Handles the reply to a reward claim for the first level-up package event. On success the decoded
 * body goes to ReceiveLevelUpPackageEventRewardReceive. On failure, codes 101 to 104 close the
 * special event popup, with an alert first for 102 to 104. Every failure then passes null to the
 * controller. The loading indicator is cleared at the end in all cases.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LevelUpPackageEventRewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LevelUpPackageEventRewardReceiveHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LevelUpPackageEventRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LevelUpPackageEventRewardReceiveResponseBody levelUpPackageEventRewardReceiveResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.LevelUpPackageEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveLevelUpPackageEventRewardReceive(levelUpPackageEventRewardReceiveResponseBody);
		}
		else
		{
			// Only codes 101 to 104 touch the view here; any other failure code skips straight to
			// the null call.
			switch (response.ReturnCode)
			{
			case 101:
				_controller._view.CloseSpecialEventPopup();
				break;
			case 102:
				_controller._view.Alert(Config.instance.Dic["A35_TXT_051"], Config.instance.Dic["A03_BTN_011"], null);
				_controller._view.CloseSpecialEventPopup();
				break;
			case 103:
				_controller._view.Alert(Config.instance.Dic["A35_TXT_050"], Config.instance.Dic["A03_BTN_011"], null);
				_controller._view.CloseSpecialEventPopup();
				break;
			// This is the same alert text and close step as code 103.
			case 104:
				_controller._view.Alert(Config.instance.Dic["A35_TXT_050"], Config.instance.Dic["A03_BTN_011"], null);
				_controller._view.CloseSpecialEventPopup();
				break;
			}
			_controller.ReceiveLevelUpPackageEventRewardReceive(null);
		}
		// Because this runs after the if/else, both success and failure clear loading.
		_controller._view.SetLoading(false, true);
	}
}
