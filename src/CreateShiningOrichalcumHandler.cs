/*
 * Handles the reply to crafting a shining orichalcum item, sending success to
 * ResponseCreateShiningOrichalcum and code 101 to TradeExceptionMessage.
 */
using ClientCommon;

/// <summary>
/// 빛나는 오리하르콘 제조 응답 핸들러
/// </summary>
public class CreateShiningOrichalcumHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CreateShiningOrichalcumHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The Body is deserialized before the return code is tested. Every reply, failed ones
		// included, therefore has to carry a Body parameter for this line to succeed.
		ClientCommon.CommandBody.CreateShiningOrichalcumResponseBody icemithril = Body.DeserializeRaw<ClientCommon.CommandBody.CreateShiningOrichalcumResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if (response.ReturnCode == 0) {
			_controller.ResponseCreateShiningOrichalcum(icemithril);
		}else if(response.ReturnCode == 101){
			_controller.TradeExceptionMessage(99);
		}
	}
}
