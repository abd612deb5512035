/*
 * Handles the reply to claiming a daily charge reward. Success deserializes the Body and passes it
 * to ReceiveDailyChargeRewardReceive. Failure may first show a localized toast for code 101 or
 * 102, then calls the same method with null.
 */
using ClientCommon;

/// <summary>
/// 출석 체크 협동 보상 수령 응답 핸들러
/// </summary>
public class DailyChargeRewardReceiveHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyChargeRewardReceiveHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("DailyChargeRewardReceiveHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.DailyChargeRewardReceiveResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.DailyChargeRewardReceiveResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveDailyChargeRewardReceive(body);
		}else{
			if(response.ReturnCode == 101) {
				_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
			} else if(response.ReturnCode == 102) {
				_controller._view.DisplayToastMessage(Config.instance.Dic["A34_TXT_023"], 0, ToastPosition.Center);
			}
			
			// This call runs for every failure code, including ones with no toast, so the
			// controller hears that the claim ended even when no message is shown.
			_controller.ReceiveDailyChargeRewardReceive(null);
		}
	}
}
