/*
 * Forwards the daily login reward reply to ResponseDailyAccessGetReward together with its return
 * code.
 */
using ClientCommon;

/// <summary>
/// 데일리 접속 보상 핸들러
/// </summary>
public class DailyAccessGetRewardHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public DailyAccessGetRewardHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("dailyAccessGetReward::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.DailyAccessGetRewardResponseBody getDailyaccessReward = Body.DeserializeRaw<ClientCommon.CommandBody.DailyAccessGetRewardResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseDailyAccessGetReward(getDailyaccessReward, response.ReturnCode);
		}else{
			// On any non-zero code the body is not read and null is passed instead. The controller
			// has to tell success from failure by the code or the null body.
			_controller.ResponseDailyAccessGetReward(null, response.ReturnCode);
		}
	}
}
