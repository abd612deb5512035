/*
 * Processes the boss slayer event reward claim response for the game UI controller. Return code 0
 * passes the deserialized body to ReceiveBossSlayerEventRewardReceive. Every other code passes
 * null to the same method after any code-specific handling, so the controller hears back on every
 * response.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BossSlayerEventRewardReceiveHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BossSlayerEventRewardReceiveHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BossSlayerEventRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BossSlayerEventRewardReceiveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BossSlayerEventRewardReceiveResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ReceiveBossSlayerEventRewardReceive(body);
        }
        else
        {
            // Codes 101 and 102 show a toast and close the new-server popup. Codes 103 and 104
            // show a toast and send a level-up master event info request, and 104 also records
            // Error_InventoryIsFull as Config's latest return value. Other nonzero codes skip all
            // of this and go straight to the null call.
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
                Config.instance.LastestReturnValue = ReturnValue.Error_InventoryIsFull;
                _controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);
                _controller.SendLevelUpMasterEventInfo();
            }
            
            _controller.ReceiveBossSlayerEventRewardReceive(null);
        }
	}
}
