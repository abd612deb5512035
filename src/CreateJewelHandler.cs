/*
 * Handles the reply to a jewel crafting request. Success deserializes the Body and passes it to
 * ResponseCreateJewel.
 */
using ClientCommon;

/// <summary>
/// 보석제조요청응답 핸들러
/// </summary>
public class CreateJewelHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CreateJewelHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("GameUIController::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.CreateJewelResponseBody jewel = Body.DeserializeRaw<ClientCommon.CommandBody.CreateJewelResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCreateJewel(jewel);
		}else if(response.ReturnCode == 101){
			_controller.TradeExceptionMessage(99);
		}
	}
}
