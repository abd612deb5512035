/*
 * Handles the reply to claiming a charge master event reward. Success hands the deserialized body
 * to ReceiveChargeMasterEventRewardReceive, and every failure calls the same method with null.
 * Four known codes first show a toast, then, depending on the code, either close the new-server
 * popup or send the level-up master event info request again.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ChargeMasterEventRewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public ChargeMasterEventRewardReceiveHandler(GameUIController controller) : base(null)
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

	public override void OnHandleResponse(OperationResponse response)
	{
		Debug.Log("ChargeMasterEventRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (int)ClientCommon.ReturnCode.Success)
		{
			ChargeMasterEventRewardReceiveResponseBody resBody = ClientCommon.Body.DeserializeRaw<ChargeMasterEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
			_controller.ReceiveChargeMasterEventRewardReceive(resBody);
		}
		else
		{
			// Known failures fall into two groups. An unmet condition or an already-received
			// reward closes the new-server popup, while an ended event or a full inventory sends
			// the level-up master event info request again.
			if (response.ReturnCode == (int)ClientCommon.ReturnCode.Error_NotMeetEventCondition)
			{
				_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_025"], 0, ToastPosition.Center);
                _controller._view.CloseNewServerPopup();
            }
            else if (response.ReturnCode == (int)ClientCommon.ReturnCode.Error_RewardWasAleadyReceived)
            {
                _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
                _controller._view.CloseNewServerPopup();
            }
            else if (response.ReturnCode == (int)ClientCommon.ReturnCode.Error_EventIsEnded)
			{
				_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_024"], 0, ToastPosition.Center);
				_controller.SendLevelUpMasterEventInfo();
			}
			else if (response.ReturnCode == (int)ClientCommon.ReturnCode.Error_InventoryIsFull)
			{
				// A full inventory is also stored in Config.LastestReturnValue before the toast,
				// so other code reading that field can see this failure.
				Config.instance.LastestReturnValue = ReturnValue.Error_InventoryIsFull;
				_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);
				_controller.SendLevelUpMasterEventInfo();
			}
			// Runs after every failure branch, including unknown codes, so the controller is
			// always told of a failed claim, with a null body.
			_controller.ReceiveChargeMasterEventRewardReceive(null);
		}
	}
}
