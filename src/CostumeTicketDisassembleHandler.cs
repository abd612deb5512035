using ClientCommon;

/// <summary>
/// 코스튬응모권분해응답 핸들러
/// </summary>
public class CostumeTicketDisassembleHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeTicketDisassembleHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	/// <summary>
	/// Same code handling as costume disassembly, and it reuses the same dictionary keys for 101
	/// and 102.
	/// </summary>
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {
		
		UnityEngine.Debug.Log ("CostumeTicketDisassembleHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// The body is parsed before the return code is checked, so even failed replies must carry
		// a payload under Body.
		ClientCommon.CommandBody.CostumeTicketDisassembleResponseBody CostumeTicketDisassemble = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeTicketDisassembleResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if(response.ReturnCode == 0){
			_controller.ResponseCostumeTicketDisassemble(CostumeTicketDisassemble);
		}else if(response.ReturnCode == 101){//인벤토리 자리 부족
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}else if(response.ReturnCode == 102){//존재하지 않는 코스튬응모권
			_controller._view.DisplayToastMessage(Config.instance.Dic["A03_TXT_408"], 0, ToastPosition.Center);
		}else{
			// Catch-all for codes with no dictionary entry.
			_controller._view.DisplayToastMessage("ERROR : "+response.ReturnCode, 0, ToastPosition.Center);
		}
	}
}
