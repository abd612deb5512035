/*
 * Handles the reply to paying gold to complete a daily quest round. Success goes to
 * ResponseDailyQuestRoundPayComplete and code 102 shows a localized toast.
 */
using ClientCommon;

/// <summary>
/// 일일 퀘스트 라운드 골드 결재 완료 응답 핸들러
/// </summary>
public class DailyQuestRoundPayCompleteHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyQuestRoundPayCompleteHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("DailyQuestRoundPayCompleteHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Deserialization happens before the code check, so every reply, failed ones included, has
		// to carry a Body parameter.
		ClientCommon.CommandBody.DailyQuestRoundPayCompleteResponseBody dailyQuestRoundPayComplete = Body.DeserializeRaw<ClientCommon.CommandBody.DailyQuestRoundPayCompleteResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if (response.ReturnCode == 0) {
			_controller.ResponseDailyQuestRoundPayComplete(dailyQuestRoundPayComplete);
		} else if(response.ReturnCode == 102){
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}
	}
}
