/*
 * Handles the reply to a reward claim for the third level-up package event. On success the decoded
 * body goes to ReceiveLevelUpPackageEvent3RewardReceive. On failure, codes 101 to 104 close the
 * special event popup, and 102 to 104 first show a localized alert. Every failure then passes null
 * to the same method. The loading indicator is turned off after either path.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LevelUpPackageEvent3RewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LevelUpPackageEvent3RewardReceiveHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LevelUpPackageEvent3RewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LevelUpPackageEvent3RewardReceiveResponseBody levelUpPackageEvent3RewardReceiveResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.LevelUpPackageEvent3RewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveLevelUpPackageEvent3RewardReceive(levelUpPackageEvent3RewardReceiveResponseBody);
		}
		else
		{
			// An unlisted non-zero code matches no case and goes straight to the null call,
			// leaving the popup open.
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
			// Code 104 repeats code 103 exactly: same message key, same button key, then the popup
			// closes.
			case 104:
				_controller._view.Alert(Config.instance.Dic["A35_TXT_050"], Config.instance.Dic["A03_BTN_011"], null);
				_controller._view.CloseSpecialEventPopup();
				break;
			}
			_controller.ReceiveLevelUpPackageEvent3RewardReceive(null);
		}
		// This is outside both branches, so the loading state is reset for success and for all
		// failure codes.
		_controller._view.SetLoading(false, true);
	}
}
