/*
 * Handles the reply to claiming the first-charge event reward. On Success, a decoded
 * FirstChargeEventRewardReceiveResponseBody goes to ReceiveFirstChargeEventRewardReceive. On
 * failure, the switch picks a view reaction and the same method is then called with null. Both
 * paths end by turning the loading indicator off.
 */
using UnityEngine;
using ClientCommon;

public class FirstChargeEventRewardReceiveHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public FirstChargeEventRewardReceiveHandler(GameUIController controller) : base()
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("FirstChargeEventRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.FirstChargeEventRewardReceiveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.FirstChargeEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ReceiveFirstChargeEventRewardReceive(body);
		}
		else
		{
			// Codes not listed in the switch cause no view change, but they still reach the null
			// call and the loading reset below.
			switch (response.ReturnCode)
			{
			case 101: // EVENTCLOSED
				{
					_controller._view.CloseSpecialEventPopup();
					break;
				}
			case 102: // EVENTNOTTAKENPART
				{
					_controller._view.CloseSpecialEventPopup();
					_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
					break;
				}
			case 103: // ALREADYGAINED
				{
					_controller._view.CloseSpecialEventPopup();
					_controller._view.DisplayToastMessage(Config.instance.Dic["A35_TXT_063"], 0, ToastPosition.Center);
					break;
				}
			// This case and 105 are handled identically: an alert with the same two text entries,
			// then the popup is closed. In the other closing cases the popup closes before the
			// toast.
			case 104: // REWARDAREDUPLICATED
				{
					_controller._view.Alert(Config.instance.Dic["A35_TXT_062"], Config.instance.Dic["A03_BTN_011"], null);
					_controller._view.CloseSpecialEventPopup();
					break;
				}
			case 105: // TOOMANYITEMS
				{
					_controller._view.Alert(Config.instance.Dic["A35_TXT_062"], Config.instance.Dic["A03_BTN_011"], null);
					_controller._view.CloseSpecialEventPopup();
					break;
				}
			// This is the only listed code that leaves the special-event popup open; the player
			// sees just a toast.
			case 106: // NOTENOUGHENERGY
				{
					_controller._view.DisplayToastMessage(Config.instance.Dic["A35_TXT_064"], 0, ToastPosition.Center);
					break;
				}
			case 107: // EVENTNOTREACHED
				{
					_controller._view.CloseSpecialEventPopup();
					_controller._view.DisplayToastMessage(Config.instance.Dic["A35_TXT_065"], 0, ToastPosition.Center);
					break;
				}
			}
			// Passing null marks the failure path for the controller, whichever code arrived,
			// including codes the switch does not list.
			_controller.ReceiveFirstChargeEventRewardReceive(null);
		}
		// This runs on success and failure alike, so the loading state is cleared whatever the
		// return code.
		_controller._view.SetLoading(false, true);
	}
}
