/*
 * Handles the reply to claiming a continuation charge reward. Success passes the body to
 * ReceiveContinuationChargeRewardReceive. Every failure calls the same method with null, after a
 * toast if the reward was already received or the inventory is full.
 */
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class ContinuationChargeRewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;

	public ContinuationChargeRewardReceiveHandler(GameUIController controller) : base(null)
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
		Debug.Log("ContinuationChargeRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if (response.ReturnCode == (int)ClientCommon.ReturnCode.Success)
		{
			ContinuationChargeRewardReceiveResponseBody resBody = ClientCommon.Body.DeserializeRaw<ContinuationChargeRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
			_controller.ReceiveContinuationChargeRewardReceive(resBody);
		}
		else
		{
            // Unlike the master event reward handlers, no popup is closed, nothing is requested
            // again and LastestReturnValue is left unchanged.
            if (response.ReturnCode == (int)ClientCommon.ReturnCode.Error_RewardWasAleadyReceived)
            {
                _controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
            }
            else if (response.ReturnCode == (int)ClientCommon.ReturnCode.Error_InventoryIsFull)
            {
                _controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);
            }       

            // Reached for every failure code, known or not.
            _controller.ReceiveContinuationChargeRewardReceive(null);
		}
	}
}
