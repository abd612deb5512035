/*
 * Handles the reply to raising a daily quest round's star grade, forwarding the deserialized body
 * to ResponseDailyQuestRoundStarGradeUpgrade on success.
 */
using ClientCommon;

/// <summary>
/// 일일 퀘스트 라운드 스타 등급 업그레이드 요청 핸들러
/// </summary>
public class DailyQuestRoundStarGradeUpgradeHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyQuestRoundStarGradeUpgradeHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("DailyQuestRoundStarGradeUpgradeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// The Body is read for every reply, yet only code 0 uses it. Failures get no toast and are
		// visible only in the log.
		ClientCommon.CommandBody.DailyQuestRoundStarGradeUpgradeResponseBody dailyQuestRoundStarGradeUpgrade = Body.DeserializeRaw<ClientCommon.CommandBody.DailyQuestRoundStarGradeUpgradeResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if (response.ReturnCode == 0) {
			_controller.ResponseDailyQuestRoundStarGradeUpgrade(dailyQuestRoundStarGradeUpgrade);
		}
	}
}
