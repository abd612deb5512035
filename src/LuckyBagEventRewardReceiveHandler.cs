/*
 * Handles the reply to a lucky bag event reward claim. On success the decoded body goes to
 * ReceiveLuckyBagEventRewardReceive. On failure, a per-code UI step runs and then null is passed
 * to the same method. The loading indicator is cleared on both paths.
 */
using ClientCommon;
using ExitGames.Client.Photon;
using UnityEngine;

public class LuckyBagEventRewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public LuckyBagEventRewardReceiveHandler(GameUIController controller)
		: base(null)
	{
		_controller = controller;
	}

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("LuckyBagEventRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == 0)
		{
			ClientCommon.CommandBody.LuckyBagEventRewardReceiveResponseBody luckyBagEventRewardReceiveResponseBody = Body.DeserializeRaw<ClientCommon.CommandBody.LuckyBagEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveLuckyBagEventRewardReceive(luckyBagEventRewardReceiveResponseBody);
		}
		else
		{
			// Codes 101 to 103 close the special event popup, and 102 and 103 then add a toast.
			// Code 105 shows a toast but leaves the popup open.
			switch (response.ReturnCode)
			{
			case 101:
				_controller._view.CloseSpecialEventPopup();
				break;
			case 102:
				_controller._view.CloseSpecialEventPopup();
				_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
				break;
			case 103:
				_controller._view.CloseSpecialEventPopup();
				_controller._view.DisplayToastMessage(Config.instance.Dic["A35_TXT_009"], 0, ToastPosition.Center);
				break;
			// Code 104 matches but does nothing. Like an unlisted code, it gets only the null call
			// and the loading reset.
			case 104:
				break;
			case 105:
				_controller._view.DisplayToastMessage(Config.instance.Dic["A35_TXT_008"], 0, ToastPosition.Center);
				break;
			}
			_controller.ReceiveLuckyBagEventRewardReceive(null);
		}
		// This sits after the if/else, so loading is turned off whether the claim succeeded or
		// failed.
		_controller._view.SetLoading(false, true);
	}
}
