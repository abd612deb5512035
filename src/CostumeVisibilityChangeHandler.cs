/*
 * Handles the reply to changing whether a costume is shown, passing the deserialized body on to
 * the controller's ResponseCostumeVisibilityChange.
 */
using ClientCommon;

/// <summary>
/// 의상 표시 변경 응답 핸들러
/// </summary>
public class CostumeVisibilityChangeHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeVisibilityChangeHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("CostumeVisibilityChangeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		// Only code 0 reaches the controller. Any other code leaves the visible state untouched on
		// the client apart from the log entry.
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.CostumeVisibilityChangeResponseBody CostumeVisibilityChange = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeVisibilityChangeResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCostumeVisibilityChange(CostumeVisibilityChange);
		}
	}
}
