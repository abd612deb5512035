/*
 * Handles the reply to a reward claim for the second level-up package event. On success the
 * decoded body goes to ReceiveLevelUpPackageEvent2RewardReceive. On failure, codes 101 to 104
 * close the special event popup, and 102 to 104 first show an alert with a localized message and
 * button label. Every failure then passes null to the same method. The loading indicator is turned
 * off on both paths.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LevelUpPackageEvent2RewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LevelUpPackageEvent2RewardReceiveHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LevelUpPackageEvent2RewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LevelUpPackageEvent2RewardReceiveResponseBody levelUpPackageEvent2RewardReceiveResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.LevelUpPackageEvent2RewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveLevelUpPackageEvent2RewardReceive(levelUpPackageEvent2RewardReceiveResponseBody);
		}
		else
		{
			// Codes outside 101–104 match no case, so they skip the popup handling but still reach
			// the null call below.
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
			// Codes 103 and 104 use the same text key, so the player sees the same alert for both.
			case 104:
				_controller._view.Alert(Config.instance.Dic["A35_TXT_050"], Config.instance.Dic["A03_BTN_011"], null);
				_controller._view.CloseSpecialEventPopup();
				break;
			}
			_controller.ReceiveLevelUpPackageEvent2RewardReceive(null);
		}
		// This sits after the if/else, so loading is cleared on success and on every failure code
		// alike.
		_controller._view.SetLoading(false, true);
	}
}
