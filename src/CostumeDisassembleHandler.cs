using ClientCommon;

/// <summary>
/// 코스튬 분해응답 핸들러
/// </summary>
public class CostumeDisassembleHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeDisassembleHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	/// <summary>
	/// Unlike most handlers here, every non-zero code gets a toast: 101 and 102 have localized
	/// text, any other code shows its raw number.
	/// </summary>
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("CostumeDisassembleHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is parsed before the return code is checked, so a failed reply must still carry
		// a payload under Body.
		ClientCommon.CommandBody.CostumeDisassembleResponseBody costumeDisassemble = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeDisassembleResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if(response.ReturnCode == 0){
			_controller.ResponseCostumeDisassemble(costumeDisassemble);
		}else if(response.ReturnCode == 101){//인벤토리 자리 부족
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}else if(response.ReturnCode == 102){//존재하지 않는 코스튬
			_controller._view.DisplayToastMessage(Config.instance.Dic["A03_TXT_408"], 0, ToastPosition.Center);
		}else{
			// Catch-all for codes with no dictionary entry.
			_controller._view.DisplayToastMessage("ERROR : "+response.ReturnCode, 0, ToastPosition.Center);
		}
	}
}
