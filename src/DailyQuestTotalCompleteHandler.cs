/*
 * Handles the reply to completing a daily quest as a whole. Success goes to
 * ResponseDailyQuestTotalComplete and code 102 shows a localized toast.
 */
using ClientCommon;

/// <summary>
/// 일일 퀘스트 완료 처리 응답 핸들러
/// </summary>
public class DailyQuestTotalCompleteHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyQuestTotalCompleteHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("DailyQuestTotalCompleteHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Parsed ahead of the return code check, so this line needs a Body parameter even on
		// failure. Codes other than 0 and 102 are left to the log.
		ClientCommon.CommandBody.DailyQuestTotalCompleteResponseBody dailyQuestTotalComplete = Body.DeserializeRaw<ClientCommon.CommandBody.DailyQuestTotalCompleteResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if (response.ReturnCode == 0) {
			_controller.ResponseDailyQuestTotalComplete(dailyQuestTotalComplete);
		}else if(response.ReturnCode == 102){
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}
	}
}
