/*
 * Handles the reply to claiming a consume master event reward, branch for branch like the charge
 * master reward handler. Success passes the body to ReceiveConsumeMasterEventRewardReceive, and
 * every failure calls it with null. Known failure codes show a toast first, then either close the
 * new-server popup or send the level-up master event info request again.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ConsumeMasterEventRewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public ConsumeMasterEventRewardReceiveHandler(GameUIController controller) : base(null)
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
		Debug.Log("ConsumeMasterEventRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (int)ClientCommon.ReturnCode.Success)
		{
			ConsumeMasterEventRewardReceiveResponseBody resBody = ClientCommon.Body.DeserializeRaw<ConsumeMasterEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
			_controller.ReceiveConsumeMasterEventRewardReceive(resBody);
		}
		else
		{
			// An unmet condition or an already-received reward closes the new-server popup. An
			// ended event or a full inventory instead sends the level-up master event info request
			// again.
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
                // A full inventory is stored in Config.LastestReturnValue before the toast, so
                // later code can check which failure happened last.
                Config.instance.LastestReturnValue = ReturnValue.Error_InventoryIsFull;
                _controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);
                _controller.SendLevelUpMasterEventInfo();
            }
            // Reached after every failure branch, known code or not, so the controller always
            // receives null for a failed claim.
            _controller.ReceiveConsumeMasterEventRewardReceive(null);
		}
	}
}
