/*
 * Handles the reply to completing a daily quest round. The Body is deserialized before the return
 * code is checked. On success, the daily activity entry with ObjectType 13 has its
 * CurrentObjectCount raised by one before the controller gets the body. Code 102 shows a localized
 * toast.
 */
using ClientCommon;

/// <summary>
/// 일일 퀘스트 난이도 라운드 완료 응답 핸들러
/// </summary>
public class DailyQuestRoundCompleteHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyQuestRoundCompleteHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("DailyQuestRoundCompleteHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		ClientCommon.CommandBody.DailyQuestRoundCompleteResponseBody dailyQuestRoundComplete = Body.DeserializeRaw<ClientCommon.CommandBody.DailyQuestRoundCompleteResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if (response.ReturnCode == 0) {
			//데일리 컨텐츠 목록을 갱신
			Config.instance.DailyActiveEntryList.Find(a => a.ObjectType == 13).CurrentObjectCount++;
			_controller.ResponseDailyQuestRoundComplete(dailyQuestRoundComplete);
		} else if(response.ReturnCode == 102){
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}
	}
}
