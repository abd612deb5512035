/*
 * Handles the reply to claiming a super cashback event reward, and code 0 hands the decoded body
 * to ReceiveSuperCashbackEventRewardReceive. Codes 101 to 104 each show a centered toast, then
 * either close the new-server popup (101, 102) or request the level-up master event info again
 * (103, 104). Every failure, listed or not, ends by calling the same receiver with null.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class SuperCashbackEventRewardReceiveHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SuperCashbackEventRewardReceiveHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
		
	
	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("SuperCashbackEventRewardReceiveHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			SuperCashbackEventRewardReceiveResponseBody body = Body.DeserializeRaw<SuperCashbackEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveSuperCashbackEventRewardReceive(body);
		}
		else
		{
			if(response.ReturnCode == 101)
			{
				_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_025"], 0, ToastPosition.Center);			
				_controller._view.CloseNewServerPopup();
			}	
			else if(response.ReturnCode == 102)
			{
				_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);			
				_controller._view.CloseNewServerPopup();
			}
			else if(response.ReturnCode == 103)
			{
				_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_024"], 0, ToastPosition.Center);			
			
			
				_controller.SendLevelUpMasterEventInfo();	

			}
			else if(response.ReturnCode == 104)
			{
				// Only code 104 records Error_InventoryIsFull in
				// Config.instance.LastestReturnValue, and it does so before its toast.
				Config.instance.LastestReturnValue = ReturnValue.Error_InventoryIsFull;
				_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);			
			
			
				_controller.SendLevelUpMasterEventInfo();	

			}
			
			// This line is reached for every nonzero code, including codes outside 101 to 104,
			// which get no toast.
			_controller.ReceiveSuperCashbackEventRewardReceive(null);
		}
	}
}
