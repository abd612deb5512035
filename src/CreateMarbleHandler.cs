/*
 * Handles the reply to a marble crafting request. On success the deserialized Body goes to
 * ResponseCreateMarble.
 */
using ClientCommon;

/// <summary>
/// 구슬제조요청응답 핸들러
/// </summary>
public class CreateMarbleHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CreateMarbleHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("CreateMarbleHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.CreateMarbleResponseBody marble = Body.DeserializeRaw<ClientCommon.CommandBody.CreateMarbleResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCreateMarble(marble);
		}else if(response.ReturnCode == 101){
			_controller.TradeExceptionMessage(99);
		}
	}
}
